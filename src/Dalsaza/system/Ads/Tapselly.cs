using Newtonsoft.Json;
using UnityEngine;
using Tapsell;
using System;
using Tapsell.Mediation.Show;
using Tapsell.Mediation.Show.Banner;
using Tapsell.Mediation.Request;

namespace Dalsaza.system.Ads
{
    /// <summary>
    /// Holds the Tapsell key and zone id set in the inspector and forwards show and init calls.
    /// </summary>
    public class Tapselly : MonoBehaviour
    {
        public string tapsellKey = "YOUR_TAPSELL_KEY";
        public string Zone_Id = "YOUR_ZONE_ID";

        public void ShowVideo(Action _onReward, Action _onClose, Action _onError)
        { }

        internal void Init(Action _succec, Action _fail)
        { }
    }

}

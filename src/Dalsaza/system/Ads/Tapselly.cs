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

        /// <summary>
        /// Requests a rewarded ad on Zone_Id and shows it: rewarded, closed and failed (request or
        /// show) go to the three callbacks.
        /// </summary>
        public void ShowVideo(Action _onReward, Action _onClose, Action _onError)
        {
            Tapsell.Mediation.Tapsell.RequestRewardedAd(Zone_Id, (string adId) =>
            {
                Tapsell.Mediation.Tapsell.ShowRewardedAd(adId,
                () => Debug.Log("onRewardedAd impression"),
                () => Debug.Log("onRewardedAd click"),
                (completionState) => _onClose(),
                (message) => _onError(),
                () => _onReward());
            }, () => _onError());
        }

        /// <summary>
        /// The ad network needs no setup here, so init reports success at once.
        /// </summary>
        internal void Init(Action _succec, Action _fail)
        {
            _succec();
        }
    }

}

/*
 * Loads a table of named ad keys when it wakes and offers a Show entry point that takes an ad type
 * and an optional reward callback.
 */
using System;
using Dalsaza.Helper.Singleton;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Events;

namespace Dalsaza.Money.ADS
{
    public class AdsController : Singleton<AdsController>
    {
        #region Variables

        public SpecialData.Ads nowAds;

        public ADS[] ads;

        #region Subclass

        [Serializable]
        public class ADS
        {
            public string name;
            public string key;
        }

        #endregion

        #endregion

        #region MonoBehaviour

        private void Awake()
        {
            base.Awake();
            // The stored text uses | in place of double quotes, so they are swapped back before
            // the JSON array is parsed into name and key pairs.
            ads = JsonConvert.DeserializeObject<ADS[]>(SpecialData.ads.Replace("|", "\""));
         }

        private void Start()
        {
            print("--------------Show Ads");
        
        }

        #endregion

        #region Functions
        public void Show(SpecialData.Ads _type,UnityAction _reward=null)
        {
            print("PlayAds");
        }
        public void Save()
        {

        }
        #endregion
    }
}

/*
 * Ad wrapper, declared as a Singleton<Ads_Video> type, that gates rewarded video on a ready flag
 * set by Tapselly's init callbacks. It can also look up the player's country. Init must run before
 * ShowVideo, and until SuccecInit fires, ShowVideo does nothing. CheckCountry fetches geolocation
 * JSON and gives it to the callback, deserialized into CountryData, but only when the request
 * succeeds.
 */
namespace Dalsaza.system.Ads
{
    using Dalsaza.Helper.Singleton;
    using Newtonsoft.Json;
    using System.Collections;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.Networking;

    public class Ads_Banner : Singleton<Ads_Video>
    {
        #region Value

        public bool ready = false;

        public event System.Action endAction;
        public Tapselly tapselly;

        #region Method
        public void Init()
        {
            tapselly.Init(SuccecInit, FailInit);
        }

        public void SuccecInit()
        {
            ready = true;
        }

        public void FailInit()
        {
            ready = false;
        }

        /// <summary>
        /// When not ready, the call is dropped, and none of the three callbacks is ever invoked, so
        /// a caller waiting on close or error gets no reply.
        /// </summary>
        public void ShowVideo(System.Action _onReward, System.Action _onClose, System.Action _onError)
        {
            if (ready)
            {
                tapselly.ShowVideo(_onReward, _onClose, _onError);
            }
        }

        private void LoadData(CountryData _data)
        {
            print("Load Adivery");
        }

        /// <summary>
        /// Coroutine, so it must be started with StartCoroutine. On a network or HTTP error it only
        /// logs, and result is not called.
        /// </summary>
        public IEnumerator CheckCountry(UnityAction<CountryData> result)
        {
            var request = UnityWebRequest.Get("http://ip-api.com/json");
            yield return request.SendWebRequest();

            if (request.isNetworkError || request.isHttpError)
            {
                Debug.Log(request.error);
            }

            else
            {
                print(request.downloadHandler.text);
                result(JsonConvert.DeserializeObject<CountryData>(request.downloadHandler.text));
            }

            // Reached on both the error and the success path, so the request is always released.
            request.Dispose();
        }

        public class CountryData
        {
            public string status;
            public string country;
            public string countryCode;
            public string region;
            public string regionName;
            public string city;
            public string zip;
            public double lat;
            public double lon;
            public string timezone;
            public string isp;
            public string org;
            public string @as;
            public string query;
        }

        #endregion
        #endregion
    }
}

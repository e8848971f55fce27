/*
 * Central ad service that is kept alive across scenes. It plays rewarded videos for AdsUnit
 * buttons and shows or removes a bottom banner. ShowVideo remembers the requesting unit so Result
 * can reward it later, and on both paths AdsUnit.Success runs only when a reward is earned. Ads
 * are suppressed while the free currency is available, which ShowAds exposes statically through
 * the singleton instance. The banner also waits until the tutorial has reached showTutorial.
 */
using System;
using System.Runtime.InteropServices;
using Dalsaza.Helper.Singleton;
using Dalsaza.system.Currency;
using static Dalsaza.SpecialData;
using Newtonsoft.Json;
using Tapsell;
using Tapsell.Mediation;
using Tapsell.Mediation.Show.Native;
using UnityEngine;
using GameAnalyticsSDK;
using Dalsaza.Tool;

public class AdsController : Singleton<AdsController>
{
   

    public CurrencyManager.CurrencyNeeded free;
    public Tutorial showTutorial;
    public GameObject loading;

    [DllImport("__Internal")]
    private static extern void ShowAd(string str);

    private float scalTimeCash;

    public string bannerPlacement = "sss";
    public string adsBanner;

    public AdsUnit adsUnit = null;

    private bool bannerReady;
    private bool showingBanner;


    public void Start()
    {
        DontDestroyOnLoad(gameObject);
        loading.SetActive(false);
    }

    internal void ShowVideo(AdsUnit _adsUnit)
    {
        // Stored before either branch because Result reads adsUnit when it grants the reward.
        adsUnit = _adsUnit;
        // In the editor, or when ads are switched off, the reward is granted immediately: Result
        // with an empty string only hides the loading object, and then Success runs directly.
        if (Application.isEditor || free.Available)
        {
            Result(string.Empty);
            adsUnit.Success();
        }
        else
        {
            Tapsell.Mediation.Tapsell.RequestRewardedAd(_adsUnit.tapsellUnitId, (string adId) =>
            {
                Debug.Log("onRewardedAd requestSuccess");

                Tapsell.Mediation.Tapsell.ShowRewardedAd(adId,
                () =>
                {
                    Debug.Log("onRewardedAd impression");
                }, () =>
                {
                    Debug.Log("onRewardedAd click");
                }, (completionState) =>
                {
                    Debug.Log("onRewardedAd close: " + completionState.ToString());
                }, (message) =>
                {
                    Debug.Log("onRewardedAd showFailed: " + message);
                }, () =>
                {
                    Debug.Log("onRewardedAd rewarded");
                    // Only this rewarded callback grants the reward. Closing early, a show failure
                    // or a failed request leaves the unit untouched.
                    _adsUnit.Success();
                    GameAnalytics.NewAdEvent(GAAdAction.RewardReceived, GAAdType.RewardedVideo, "Adivery", _adsUnit.tapsellUnitId);

                });
                GameAnalytics.NewAdEvent(GAAdAction.Show, GAAdType.RewardedVideo, "Tapsell", _adsUnit.tapsellUnitId);

            }, () =>
            {
                Debug.Log("onRewardedAd requestFailed");
            });
        }
    }




    public static bool ShowAds
    {
        get
        {
            // Reads the singleton, so an AdsController instance must exist before any caller such
            // as AdsBanner.OnEnable.
            return !AdsController.Instance.free.Available;
        }
    }


    public void OnBannerAdLoaded(object caller, EventArgs args)
    {
        print("Banner Loaded");
        bannerReady = true;
    }

    private void ErrorBanner(object sender, string e)
    {
        print("Error Ads : " + sender + "_" + e);
    }

    public void ShowBanner()
    {
        if (TutorialManager.Instance.state < showTutorial || free.Available)
        {

            print("Tuturial block ads");

            return;
        }

        // The flag is set before the asynchronous request so repeated calls do not stack banners.
        // A failed request leaves it set until HideBanner clears it.
        if (showingBanner) return;
        showingBanner = true;
        Tapsell.Mediation.Tapsell.RequestBannerAd(bannerPlacement, Tapsell.Mediation.Request.BannerSize.Banner32050,
            (string adId) =>
            {
                // The id is kept so HideBanner can destroy this banner later.
                adsBanner = adId;
                Debug.Log("onBannerAd requestSuccess");
                // Request successful. Ad is ready to show.
                print(adsBanner);
                Tapsell.Mediation.Tapsell.ShowBannerAd(adId, Tapsell.Mediation.Show.Banner.BannerPosition.Bottom, () =>
                {
                    Debug.Log("onBannerAd impression");
                }, () =>
                {
                    Debug.Log("onBannerAd click");
                }, (message) =>
                {
                    Debug.Log("onBannerAd showFailed: " + message);

                });

                GameAnalytics.NewAdEvent(GAAdAction.Show, GAAdType.Banner, "Tapsell", bannerPlacement);

            }, () =>
            {
                Debug.Log("onBannerAd requestFailed");
            });
    }



    public void HideBanner()
    {
        print("Hide Banner");
        print(adsBanner);
        Tapsell.Mediation.Tapsell.DestroyBannerAd(adsBanner);
        showingBanner = false;
    }

    public void Result(string _result)
    {
        // An empty string means there is no payload, so only the loading object is hidden.
        // Otherwise the JSON needs a done field; for example {"done": true} rewards adsUnit.
        if (_result != string.Empty)
        {
            var result = JsonConvert.DeserializeObject<ResultClass>(_result);
            if (result.done)
            {
                adsUnit.Success();
            }
        }
        loading.SetActive(false);
    }

    public class ResultClass
    {
        public bool done = false;
    }
}

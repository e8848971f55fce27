// Stand-in for the Tapsell.Mediation.Tapsell ad SDK: every request is filled with a new ad id; showing prints the ad
// on the host's output (as a player sees it on screen) and calls impression, then rewarded/closed.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Tapsell.Mediation
{
    public static class Tapsell
    {
        static readonly Dictionary<string, string> loaded = new Dictionary<string, string>();

        static void Request(string kind, string zoneId, Action<string> onSuccess)
        {
            string adId = Guid.NewGuid().ToString();
            loaded[adId] = kind + " ad, zone " + zoneId;
            Debug.Log("Tapsell: " + kind + " ad " + adId + " filled for zone " + zoneId);
            onSuccess?.Invoke(adId);
        }

        static bool Present(string adId, Action<string> onFailed)
        {
            if (adId == null || !loaded.Remove(adId, out string what))
            {
                Debug.Log("Tapsell: no loaded ad " + adId);
                onFailed?.Invoke("No ad loaded with id " + adId);
                return false;
            }
            Console.WriteLine("Ad: " + what);
            return true;
        }

        // ShowCompletionState lives in the game's code; its value Completed (0) is handed over as System.Enum.
        static Enum Completed() =>
            (Enum)Enum.ToObject(AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType("Tapsell.Mediation.Show.ShowCompletionState")).First(t => t != null), 0);

        /// <summary>
        /// onFailure is ignored here, whereas the real SDK reports a zone it cannot fill through
        /// it.
        /// </summary>
        public static void RequestRewardedAd(string zoneId, Action<string> onSuccess, Action onFailure) => Request("rewarded", zoneId, onSuccess);

        /// <summary>
        /// onClicked is never raised here, while the real SDK raises it when the player taps the
        /// ad.
        /// </summary>
        public static void ShowRewardedAd(string adId, Action onImpression, Action onClicked, Action<Enum> onClosed, Action<string> onFailed, Action onRewarded)
        {
            if (!Present(adId, onFailed)) return;
            onImpression?.Invoke();
            onRewarded?.Invoke();
            onClosed?.Invoke(Completed());
        }

        public static void RequestInterstitialAd(string zoneId, Action<string> onSuccess, Action onFailure) => Request("interstitial", zoneId, onSuccess);

        public static void ShowInterstitialAd(string adId, Action onImpression = null, Action onClicked = null, Action<Enum> onClosed = null, Action<string> onFailed = null)
        {
            if (!Present(adId, onFailed)) return;
            onImpression?.Invoke();
            onClosed?.Invoke(Completed());
        }

        public static void RequestBannerAd(string zoneId, Enum bannerSize, Action<string> onSuccess, Action onFailure) => Request("banner", zoneId, onSuccess);

        /// <summary>
        /// The position is ignored and nothing is drawn, whereas the real SDK places the banner on
        /// screen.
        /// </summary>
        public static void ShowBannerAd(string adId, Enum position, Action onImpression, Action onClicked, Action<string> onFailed)
        {
            if (Present(adId, onFailed)) onImpression?.Invoke();
        }

        public static void DestroyBannerAd(string adId) => Debug.Log("Tapsell: banner " + adId + " destroyed");

        public static void RequestNativeAd(string zoneId, Action<string> onSuccess, Action onFailure) => Request("native", zoneId, onSuccess);

        public static void ShowNativeAd(string adId, global::Tapsell.Mediation.Show.Native.NativeAdView view, Action onImpression, Action onClicked, Action<string> onFailed)
        {
            if (Present(adId, onFailed)) onImpression?.Invoke();
        }

        public static void DestroyNativeAd(string adId) => Debug.Log("Tapsell: native ad " + adId + " destroyed");
    }
}

namespace Tapsell.Mediation.Show.Native
{
    // The scene objects a native ad is drawn into; the stand-in draws nothing, so it keeps none of them.
    public class NativeAdView
    {
        public class Builder
        {
            public Builder WithAdvertiserText(GameObject o) => this;
            public Builder WithBannerImage(GameObject o) => this;
            public Builder WithDescriptionText(GameObject o) => this;
            public Builder WithIconImage(GameObject o) => this;
            public Builder WithTitleText(GameObject o) => this;
            public Builder WithAdChoicesImage(GameObject o) => this;
            public Builder WithCtaButton(GameObject o) => this;
            public NativeAdView Build() => new NativeAdView();
        }
    }
}

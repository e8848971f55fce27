/*
 * Loads a Tapsell native ad and binds it to scene objects looked up by name, so the ad shows as a
 * billboard. OnEnable requests an ad only when both the local show flag and AdsController.ShowAds
 * allow it, and otherwise deactivates the object. Show makes the same request, but only for the
 * GamePlay state. The request callback destroys any earlier ad and stores the new id in _adId,
 * which the show overload and OnDisable then use, so one native ad is kept at a time.
 */
using Tapsell;
using Tapsell.Mediation.Show.Native;
using UnityEngine;
using UnityEngine.UI;

public class AdsBanner : MonoBehaviour
{
    public string ZoneID = "YOUR_TAPSELL_ZONE_ID";
    private string _adId;
    public GameObject advertiser;
    public GameObject banner;
    public GameObject description;
    public GameObject icon;
    public GameObject title;
    public GameObject adChoices;
    public GameObject cta;
    public bool show = true;
    private void OnEnable()
    {
        if (show && AdsController.ShowAds)
        {
            ShowBannerNative();
        }
        else gameObject.SetActive(false);
    }

    /// <summary>
    /// Destroys the current native ad whenever the object is turned off while ads are enabled, so a
    /// later enable requests a fresh one.
    /// </summary>
    public void OnDisable()
    {
        if (AdsController.ShowAds)
            Tapsell.Mediation.Tapsell.DestroyNativeAd(_adId);
    }

    private void LateUpdate()
    {

    }

    public void Show(GameManager.State _state)
    {
        if(_state == GameManager.State.GamePlay)
            ShowBannerNative();
    }
    public void ShowBannerNative() // Request Ad (use it for loading next native ad)
    {
        Tapsell.Mediation.Tapsell.RequestNativeAd(ZoneID, adId =>
        {
            Debug.Log("onNativeAd Request Success");
            // A new ad replaces the one shown before, which is destroyed first.
            if (_adId != null)
                Tapsell.Mediation.Tapsell.DestroyNativeAd(_adId);
            _adId = adId;
            ShowBannerNative(adId);

        }, () =>
        {
            Debug.Log("onNativeAd Request Failed");
        });
    }


    /// <summary>
    /// The argument is not read: the ad shown is the one stored in _adId, which the request
    /// callback sets just before calling this.
    /// </summary>
    public void ShowBannerNative(string _value) // Show an already loaded native ad.
    {
        print(1);

        // Each view is found by its exact scene name. GameObject.Find only returns active objects,
        // so a missing or inactive view makes the .gameObject access throw.
        advertiser = GameObject.Find("Advertiser_Bilbord").gameObject;
        print(2);

        banner = GameObject.Find("Banner_Bilbord").gameObject;
        print(3);

        description = GameObject.Find("Description_Bilbord").gameObject;
        print(4);

        icon = GameObject.Find("Icon_Bilbord").gameObject;
        print(5);

        title = GameObject.Find("Title_Bilbord").gameObject;
        print(6);

        adChoices = GameObject.Find("AdChoices_Bilbord").gameObject;
        print(7);

        cta = GameObject.Find("CTA_Bilbord").gameObject;
        print(8);


        banner.GetComponent<Image>().enabled = true;
        print(9);

        advertiser.AddComponent<BoxCollider>();
        banner.AddComponent<BoxCollider>();
        description.AddComponent<BoxCollider>();
        icon.AddComponent<BoxCollider>();
        title.AddComponent<BoxCollider>();
        adChoices.AddComponent<BoxCollider>();
        cta.AddComponent<BoxCollider>();

        NativeAdView nativeAdView = new NativeAdView.Builder()
        .WithAdvertiserText(advertiser)
        .WithBannerImage(banner)
        .WithDescriptionText(description)
        .WithIconImage(icon)
        .WithTitleText(title)
        .WithAdChoicesImage(adChoices)
        .WithCtaButton(cta)
        .Build();

        Tapsell.Mediation.Tapsell.ShowNativeAd(_adId, nativeAdView, () =>
        {
            Debug.Log("onNativeAd impression");
        }, () =>
        {
            Debug.Log("onNativeAd click");
        }, message =>
        {
            Debug.Log("onNativeAd showFailed: " + message);
        });
    }

    [ContextMenu("find")]
    public void Find()
    {
    }
}

/*
 * Shows a Tapsell interstitial on every numberofShow-th call to Show. It skips the ad while the
 * priceDontShow currency is available or before the tutorial reaches showVideo, and a successful
 * request shows the ad at once by its key.
 */
using Tapsell.Mediation;
using static Dalsaza.SpecialData;
using Dalsaza.system.Currency;
using UnityEngine;

public class AdsBannerInterstitial : MonoBehaviour
{
    public string ZoneID = "YOUR_TAPSELL_ZONE_ID";
    public Tutorial showVideo;
    public CurrencyManager.CurrencyNeeded priceDontShow;
    private int cash;

    public int numberofShow = 2;

    public void Show()
    {
        if (priceDontShow.Available) return;
        if (TutorialManager.Instance.state < showVideo) return;

        cash++;
        // With numberofShow = 2, calls 1 and 3 return here, and calls 2 and 4 request an ad.
        if (cash % numberofShow != 0) return;
        
        Debug.Log("------ Show");
        Tapsell.Mediation.Tapsell.RequestInterstitialAd(ZoneID, Succes, Failed);
    }

    public void Succes(string _key)
    {
        Debug.Log("Succes Interstitial banner");
        Debug.Log(_key);
        Tapsell.Mediation.Tapsell.ShowInterstitialAd(_key);
        Debug.Log("Show Interstitial banner");
    }
    public void Failed()
    {
        Debug.Log("Failed Interstitial banner");
    }
}

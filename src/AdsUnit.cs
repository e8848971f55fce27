/*
 * A rewarded-video button that caps how many times it can pay out, optionally per calendar day.
 * Init shows and wires the button while CountShow is below maxShow. A click goes through
 * AdsController.ShowVideo, and Success counts the view, records today and runs the stored action.
 * With autoInit, that action grants the reward currency and calls Init again, so the button comes
 * back until the cap is reached.
 */
using Dalsaza.Helper.Singleton;
using Dalsaza.system.Currency;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using GameAnalyticsSDK;
using RTLTMPro;

public class AdsUnit : MonoBehaviour
{
    public string tapsellUnitId = "YOUR_TAPSELL_ZONE_ID";
    public int maxShow = 2;
    public bool saveDay = false;

    public int _countShow = 0;

    /// <summary>
    /// With saveDay, the count lives in Data under a key built from this object's name, so it
    /// survives restarts; otherwise it is an in-memory field.
    /// </summary>
    public int CountShow
    {
        get
        {
            if (saveDay)
            {
                return Data.instance.GetInt("CountAd"+ name, 0);
            }
            else
                return _countShow;
        }
        set
        {
            if (saveDay)
            {
                Data.instance.SetInt("CountAd"+ name, value);
            }
            else
                _countShow = value;
        }
    }

    public string key = "123";

    UnityAction succesAction;

    public RTLTextMeshPro Shower_txt;
    public RTLTextMeshPro count_txt;
    public Button button;

    [Header("-> Auto")]
    public bool autoInit = false;
    public CurrencyManager.CurrencyNeeded reward;

    private void Awake()
    {
        Shower_txt.text = "???";
        if (saveDay)
        {
            // The day is stored as a day number; a missing value reads -1 and forces a reset.
            // The count resets whenever the stored day differs from today's.
            if (Data.instance.GetInt("Day"+ name, -1) != (System.DateTime.Now.Date - System.DateTime.MinValue).Days)
            {
                CountShow = 0;
            }
        }
        else
        {
            CountShow = 0;
        }

        if (autoInit)
        {
            Init(string.Empty, AddRewardAuto);
        }
    }

    public void Init(string _value,UnityAction _succesAction)
    {
        if (CountShow < maxShow)
        {
            gameObject.SetActive(true);
            button.interactable = true;
            Shower_txt.text = reward.count.ToInt().ToString();
            succesAction = _succesAction;
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(ShowVideo);
        }
        else
        {
            gameObject.SetActive(false);
        }
        if (count_txt != null)
        {
            // Shows the remaining views: for example, maxShow 2 and CountShow 1 give 1/2.
            count_txt.text = (maxShow - CountShow) + "/" + maxShow;
        }
    }

    public void ShowVideo()
    {
        if (AdsController.Instance == null)
        {
            // Without a controller, the reward is granted at once.
            Success();
        }
        else
            AdsController.Instance.ShowVideo(this);
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Success()
    {
        //Showed
        gameObject.SetActive(false);
        // The object is deactivated first and the count raised before the action runs, so the Init
        // inside AddRewardAuto re-enables the button against the updated count.
        CountShow++;
        succesAction();
        if (saveDay)
        {
            Data.instance.SetInt("Day" + name, (System.DateTime.Now.Date - System.DateTime.MinValue).Days);
        }
        GameAnalytics.NewDesignEvent("Video:" + name+"_" + GameManager.state);
    }

    public void AddRewardAuto()
    {
        CurrencyManager.Instance.AddCurrency(reward, transform.position, "Ads", name , 3);

        Init(string.Empty, AddRewardAuto);


    }
}

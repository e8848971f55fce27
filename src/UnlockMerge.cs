/*
 * Locks or unlocks one menu button according to game progress. A number stored in PlayerPrefs
 * under "MergeOpen", taken from the GameAnalytics remote config, chooses which entry of allows
 * applies. That entry's Allow reads the timeline and stage indexes from GameManager.timeLine, and
 * SetValue toggles the button, lock overlay and icon. Open, stored per object name, hides the
 * notification while it is set.
 */
using System;
using Dalsaza.Helper.Singleton;
using Dalsaza.system.Language;
using static Dalsaza.SpecialData;
using static Dalsaza.SpecialData.Language;
using RTLTMPro;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UnlockMerge : MonoBehaviour
{
    public bool showEditor;
    public Level[] allows;

    bool init = false;
    public Image icon;
    public Button btn;
    public RTLTextMeshPro txt;
    public GameObject lockObj;
    public GameObject notifaction;

    public bool Open
    {
        get
        {
            // The key includes the GameObject name, so each instance keeps its own flag.
            return PlayerPrefs.GetInt("Show" + name, 0) == 1;
        }
        set
        {
            PlayerPrefs.SetInt("Show" + name, value ? 1 : 0);
        }
    }

    [Serializable]
    public class Level
    {
        public Default nameLock;
        public Type type;
        public int value;

        public bool Allow
        {
            get
            {
                // Stage rules pass on any timeline after the first; within the first they need
                // indexStage to be at least value. With value 3 on timeline 0, stage 2 fails and
                // stage 3 passes.
                if (type == Type.Stage)
                {
                    if(GameManager.timeLine.indexTimeLine.value > 0)
                    {return true;}

                    if (GameManager.timeLine.now.indexStage.value >= value)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    // TimeLine rules compare only the timeline index: a value of 1 passes from the
                    // second timeline on.
                    if (GameManager.timeLine.indexTimeLine.value >= value)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
        }
    }

    public enum Type
    {
        Stage,
        TimeLine
    }

    public void Start()
    {
        init = true;
        // While the stored value is 0, the default, the object waits for remote config updates;
        // Init still runs right away using entry 0.
        if(PlayerPrefs.GetInt("MergeOpen", 0) == 0)
        {
            GameAnalyticsSDK.GameAnalytics.OnRemoteConfigsUpdatedEvent += InitGa;
        }
        Init();
    }
    private void InitGa()
    {
        if(PlayerPrefs.GetInt("MergeOpen", 0) == 0)
        {
            Debug.Log("GAAAAAAAA");
            Debug.Log(GameAnalyticsSDK.GameAnalytics.IsRemoteConfigsReady());
            Debug.Log(GameAnalyticsSDK.GameAnalytics.GetRemoteConfigsContentAsJSON());
            // A missing key falls back to "0". The parsed number is used as an index into allows,
            // so it has to be below allows.Length.
            int featureValue = int.Parse(GameAnalyticsSDK.GameAnalytics.GetRemoteConfigsValueAsString("MergeOpen", "0"));
            PlayerPrefs.SetInt("MergeOpen", featureValue);
            Init();
        }
    }
    public void Init()
    {
        // Calls made before Start do nothing.
        if(!init){return;}
        int indexRemoteFebuture = PlayerPrefs.GetInt("MergeOpen", 0);
        Debug.Log("00000000000 " + indexRemoteFebuture);
        
        txt.text = Singleton<LanguageController>.Instance.GetString(allows[indexRemoteFebuture].nameLock);
        SetValue(allows[indexRemoteFebuture].Allow);
        if(UnityEngine.Application.isEditor)
        {
            // In the editor, with showEditor off, the button is unlocked whatever Allow returns.
            if(!showEditor)
            {
                SetValue(true);
            }
        }
    }

    public void SetValue(bool _value)
    {
        if (_value)
        {
            btn.enabled = true;
            lockObj.SetActive(false);
            icon.enabled = true;
            notifaction.SetActive(!Open);
        }
        else
        {
            btn.enabled = false;
            lockObj.SetActive(true);
            icon.enabled = false;
            notifaction.SetActive(false);
        }
    }
}

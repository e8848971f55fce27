/*
 * Chooses which UpgradeData the merge upgrader uses, from a MergeIndexPrice stored in PlayerPrefs.
 * That value is filled from GameAnalytics remote configs while it is still 0.
 */
using Dalsaza.Tool.Upgrade;
using GameAnalyticsSDK;
using UnityEngine;

public class GaAbTest : MonoBehaviour
{
    public UpgradeSingle upgrader;
    public UpgradeData[] datas;


    public void Start()
    {
        // It only waits for remote configs while the stored choice is 0; the current choice is
        // applied at once either way.
        if (PlayerPrefs.GetInt("MergeIndexPrice", 0) == 0)
        {
            GameAnalyticsSDK.GameAnalytics.OnRemoteConfigsUpdatedEvent += InitGa;
        }
        Init();
    }
    private void InitGa()
    {
        if (PlayerPrefs.GetInt("MergeIndexPrice", 0) == 0)
        {
            Debug.Log("GAAAAAAAA");
            Debug.Log(GameAnalytics.IsRemoteConfigsReady());
            Debug.Log(GameAnalytics.GetRemoteConfigsContentAsJSON());

            // The remote value, default "0", indexes datas; "2" selects datas[2] now and on later
            // launches, while a 0 result makes the next run listen again.
            var mergeIndexPrice = int.Parse(GameAnalytics.GetRemoteConfigsValueAsString("MergeIndexPrice", "0"));
            PlayerPrefs.SetInt("MergeIndexPrice", mergeIndexPrice);
        }
        Init();
    }
    public void Init()
    {
        upgrader.data = datas[PlayerPrefs.GetInt("MergeIndexPrice", 0)];
    }
    private void OnDestroy()
    {
        GameAnalyticsSDK.GameAnalytics.OnRemoteConfigsUpdatedEvent -= InitGa;
    }
}

/*
 * A stage whose enemies come from their own soldiersEnemy list, used as given, while player
 * soldiers come from the base list. Unlike StageData, it applies no timeline scaling to enemies.
 */
using Dalsaza.Tool.Upgrade;
using UnityEngine;
using static Dalsaza.SpecialData.Language;
using Dalsaza.system.Currency;
using GameAnalyticsSDK;

[CreateAssetMenu(menuName = "Castle/SpecialStageData", fileName = "Stage ")]

public class SpecialStageData : StageData
{
    [Header("-> Enemy")]
    public Soldier[] soldiersEnemy;
    /// <summary>
    /// Init only subscribes the remote-config handler; it does not call the base Init, so hp and
    /// power are not initialized through it.
    /// </summary>
    public override void Init()
    {

        GameAnalyticsSDK.GameAnalytics.OnRemoteConfigsUpdatedEvent += MyOnRemoteConfigsUpdateFunction;
    }
   private void MyOnRemoteConfigsUpdateFunction()
    {
    }
    public override Soldier GetSoldier(WaveEnemy.Type _type, bool _isenemy)
    {
        if (_isenemy)
        {
            switch (_type)
            {
                case WaveEnemy.Type.Soldier_01:  return  soldiersEnemy[0];
                case WaveEnemy.Type.Soldier_02:  return  soldiersEnemy[1];
                case WaveEnemy.Type.Soldier_03:  return  soldiersEnemy[2];


            }
        }
        else
        {
            switch (_type)
            {
                case WaveEnemy.Type.Soldier_01:  return  soldiers[0];
                case WaveEnemy.Type.Soldier_02:  return  soldiers[1];
                case WaveEnemy.Type.Soldier_03:  return  soldiers[2];


            }
        }

        // Any type outside the three cases gives null.
        return null;
    }
}

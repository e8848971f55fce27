/*
 * Describes a stage asset: its texts, icon, upgrade data, prices and three soldier entries.
 * GetSoldier maps a wave soldier type to one of those entries. For enemies it returns a copy whose
 * stats and price grow with the timeline index.
 */
using Dalsaza.Tool.Upgrade;
using UnityEngine;
using static Dalsaza.SpecialData.Language;
using static Dalsaza.SpecialData;
using Dalsaza.system.Currency;
using CodeStage.AntiCheat.ObscuredTypes;
using System;

[CreateAssetMenu(menuName = "Castle/StageData", fileName = "Stage ")]

public class StageData : ScriptableObject
{
    [System.Serializable]
    public class Soldier
    {
        /// <summary>
        /// A zero price means always unlocked, and setting the flag then does nothing; otherwise it
        /// is stored as 1 or 0 per prefab name and timeline save string.
        /// </summary>
        public bool unlock { get {

                if (price.count == 0)
                    return true;
                else 
                    return Data.instance.GetInt("UnlockSol_"+prefab.name+GameManager.timeLine.saveString, 0) == 1; } set {
                if (price.count == 0)
                    return ;
                Data.instance.SetInt("UnlockSol_" + prefab.name + GameManager.timeLine.saveString, value ? 1 : 0); } }
        public Characater prefab;
        public CurrencyManager.CurrencyNeeded price;
        public ObscuredInt powerNeeded = 10;
        public BreakInfinity.BigDouble damage = 1;
        public BreakInfinity.BigDouble killCoin;
        public BreakInfinity.BigDouble hp = 1;
    }
    public Language.StageName title;
    public Language.Age age;
    public Language.Info detail;
    public Sprite icon;
    public UpgradeData hp, power;

    public GameObject enviroment;

    [Header("-> Price")]
    public CurrencyManager.CurrencyNeeded evolve;
  
    public CurrencyManager.CurrencyNeeded reward;
    [Header("-> Soldier")]
    public Soldier[] soldiers;
    /// <summary>
    /// cashSol points at the shared serialized entry; an enemy gets a scaled copy of it.
    /// </summary>
    Soldier cashSol;
    public virtual void Init()
    {
       
        hp.Init();
        power.Init();
    }

    public virtual Soldier GetSoldier(WaveEnemy.Type _type,bool _isenemy)
    {

        switch (_type)
        {
            // Soldier_01 to Soldier_03 map to soldiers[0] to soldiers[2]; for player soldiers the
            // asset's own entry is returned.
            case WaveEnemy.Type.Soldier_01:  cashSol= soldiers[0]; break;
            case WaveEnemy.Type.Soldier_02:  cashSol= soldiers[1]; break;
            case WaveEnemy.Type.Soldier_03:  cashSol= soldiers[2]; break;


        }

        // Scaling applies only to enemies, on a copy, so the asset keeps its values. Example:
        // timeline index 4 multiplies damage and hp by 2.2 and price by 3.3.
        if (_isenemy)
        {
            cashSol = new Soldier { prefab = cashSol.prefab, powerNeeded = cashSol.powerNeeded, damage = cashSol.damage, killCoin = cashSol.killCoin, hp = cashSol.hp,
                price = new CurrencyManager.CurrencyNeeded { type = cashSol.price.type, count = cashSol.price.count } };
            // Below timeline index 3 damage and hp keep their values; at index 3 the factor is
            // 1.1.
            if(GameManager.timeLine.indexTimeLine.value >= 3)
            {
                cashSol.damage *= 1.1f* ((int)GameManager.timeLine.indexTimeLine.value-2);
                cashSol.hp *= 1.1f * ((int)GameManager.timeLine.indexTimeLine.value - 2);

            }
            // Price scales one step earlier: index 2 gives a factor of 1.1, and index 1 or below
            // leaves it unchanged.
            if (GameManager.timeLine.indexTimeLine.value >= 2)
            {
                cashSol.price.count *= 1.1f * ((int)GameManager.timeLine.indexTimeLine.value - 1);
            }
        }
          
            return cashSol;
    }
}

/*
 * Asset for one upgrade: an array of levels, each with a sprite, values and a price, plus a
 * current index saved in Data. nowLevel or nextLevel reads the index lazily after each OnEnable.
 * The key is built from the asset name and, with resetByMap, the current timeline's save string,
 * so each timeline keeps its own level. LevelUp spends the current level's price through
 * CurrencyManager, advances and saves the index, and sends an analytics design event. Unlocking is
 * a separate flag stored under "lock" plus the name.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using BreakInfinity;
using Dalsaza.system.Currency;
using System;
using UnityEngine;
using GameAnalyticsSDK;

namespace Dalsaza.Tool.Upgrade
{
    [CreateAssetMenu(fileName = "00_Empety", menuName = "Dalsaza/Tool/Upgrade", order = 1)]
    public class UpgradeData : ScriptableObject
    {
        public SpecialData.Language.Default Name;
        public ObscuredInt index;
        public Level[] levels;
        public bool resetByMap = true;
        private bool init;
        private bool set;
        /// <summary>
        /// Reads index as it stands: with three levels it is true at index 2 or above.
        /// </summary>
        internal bool max { get { return index < levels.Length - 1 ? false : true; } }
        public string KeyIndex
        {
            get
            {
                if (resetByMap)
                {
                    return "Index" + name + '_' + GameManager.timeLine.saveString;
                }
                else
                {
                    return "Index" + name;
                }
            }
        }

        public bool allowUpgrade
        {
            get
            {
                // Each read also copies the saved flag into set.
                return set = Data.instance.GetInt("lock" + name, 0) == 1;
            }
            set
            {
                Data.instance.SetInt("lock" + name, value ? 1 : 0);
                set = value;
            }
        }


        public Level nowLevel
        {
            get
            {
                if (!init)
                {
                    Init();
                }
                return levels[index];
            }
        }
        public Level nextLevel
        {
            get
            {
                if (!init)
                {
                    Init();
                }
                // At the last level this returns the current level, so callers never index past
                // the array.
                return max ? levels[index] : levels[index + 1];
            }
        }
        public void OnEnable()
        {
            init = false;
        }

        public bool LevelUp()
        {
            if (max)
                return false;
            // The price paid is the current level's, not the next one's.
            if (CurrencyManager.Instance.ChekCount(nowLevel.price))
            {
                CurrencyManager.Instance.UseCurrency(nowLevel.price, "LevelUp", name);
                index++;
                Save();
                GameAnalytics.NewDesignEvent("Upgrade:" + name);
                return true;
            }
            else
            {
                return false;
            }

        }

        public void Init()
        {
            // A missing key gives level 0.
            index = Data.instance.GetInt(KeyIndex, 0);
            init = true;
        }
        public void Save()
        {
            Data.instance.SetInt(KeyIndex, index);
        }
        public void Unlock()
        {
            Debug.Log("----------< Unlock  " + name);
            allowUpgrade = true;
        }


        public void SetName(string _name)
        {
            if (_name == name)
                return;
        }


        [Serializable]
        public class LevelData
        {
            public string name;
            public Sprite icon;
            public BigDouble value;
        }
        [Serializable]
        public class Level
        {
            public Sprite sprite;
            public LevelData[] values;
            public CurrencyManager.CurrencyNeeded price;
        }
    }
}

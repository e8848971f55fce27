/*
 * ScriptableObject for one achievement with a list of levels, each holding a goal count and a
 * currency reward. Progress (now), level index, finished flag and reward-ready flag are saved as
 * JSON under a key built from the asset name. Use adds progress and recomputes readiness.
 * GiveReward pays the current level, then either moves to the next level or finishes, and saves.
 * Both methods redraw the attached UI row when one is set.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Dalsaza.system.Currency;
using Dalsaza.Tool.Event;
using Newtonsoft.Json;
using System;
using UnityEngine;

namespace Dalsaza.system.Achievement
{
    [CreateAssetMenu(fileName = "Achivment_", menuName = "Dalsaza/Achivment/Data", order = 1)]
    public class AchivmentData : ScriptableObject
    {
        public ObscuredInt now = 0;
        public ObscuredInt level = 0;
        public ObscuredBool finish = false;

        public ObscuredBool readyReward = false;
        public AchievementItemUi shower;

        [Header("-> Detail")]
        public string title;
        [TextArea(2, 3)]
        public string description;
        public Sprite icon;

        [Header("-> Levels")]
        public Level[] levels;
        /// <summary>
        /// Indexes levels by the saved level, so levels must not be empty. GiveReward never moves
        /// past the last index, so a finished achievement stays on its last level.
        /// </summary>
        public Level nowLevel
        {
            get
            {
                return levels[level];
            }
        }


        public void Load()
        {
            // The second argument is a fresh DataAchivment serialized to JSON (zero progress,
            // level 0, both flags false), passed with the key as its default.
            DataAchivment _data = JsonConvert.DeserializeObject<DataAchivment>(Data.instance.GetString("Achivment_" + name, JsonConvert.SerializeObject(new DataAchivment())));
            now = _data.now;
            level = _data.level;
            finish = _data.finish;
            readyReward = _data.readyReward;
        }

        /// <summary>
        /// Copies the obscured fields into a plain DataAchivment, so the stored JSON holds ordinary
        /// numbers and bools.
        /// </summary>
        public void Save()
        {
            DataAchivment _data = new DataAchivment();
            _data.now = now;
            _data.level = level;
            _data.finish = finish;
            _data.readyReward = readyReward;
            
            Data.instance.SetString("Achivment_" + name, JsonConvert.SerializeObject(_data));
        }

        public bool Use()
        {
            now++;
            // Progress is not reset between levels, so surplus counts towards the next goal. A
            // finished achievement has no reward left.
            readyReward = !finish && now >= nowLevel.value;
            if (shower != null)
                shower.UpdateData();
            return readyReward;
        }
        
        public bool Use(ObscuredInt _value)
        {
            // A negative value lowers progress and can clear readiness.
            now = now + _value;
            readyReward = !finish && now >= nowLevel.value;
            if (shower != null)
                shower.UpdateData();
            return readyReward;
        }

        public void GiveReward()
        {
            if (readyReward)
            {
                readyReward = false;
                CurrencyManager.Instance.AddCurrency(nowLevel.reward, "Achivment", name);

                // Example with goals 5 and 10 and now at 12: claiming level 0 moves to level 1,
                // and since 12 >= 10 it is ready again at once. Claiming level 1 then sets finish,
                // because 1 + 1 equals the two levels.
                if (level + 1 >= levels.Length)
                {
                    finish = true;
                }
                else
                {
                    level++;
                    // Readiness is checked again against the new goal because progress carries
                    // over; without it, a player already past the next goal would have to wait for
                    // another Use.
                    readyReward = now >= nowLevel.value;
                }

                Save();
            }
        }

        #region SubClasses
        [Serializable]
        public class Level
        {
            public ObscuredInt value;
            public CurrencyManager.CurrencyNeeded reward;
        }

        [Serializable]
        public class DataAchivment
        {
            public int now;
            public int level;
            public bool finish;

            public bool readyReward;
        }
        #endregion
    }

}

/*
 * Singleton that owns every achievement asset, loads their saved progress on Awake, and saves it
 * on the global save event and again when disabled. Progress reports and reward claims arrive here
 * and are forwarded to the matching AchivmentData.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Dalsaza.Helper.Singleton;
using Dalsaza.Tool.Event;
using Newtonsoft.Json;
using RTLTMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Dalsaza.system.Achievement
{
    public class Achievement : Singleton<Achievement>, IEventManager
    {
        [Header("->Achvment Data")]
        public AchivmentData[] achivments;
        /// <summary>
        /// Set by Load from the array length, so Save and AchievementUI see zero achievements until
        /// Load has run.
        /// </summary>
        public int countAchivment;

        private void Awake()
        {
            base.Awake();
            Init();
        }

        public void Init()
        {
            Load();
        }

        /// <summary>
        /// A claim from a row is forwarded only when a reward is ready, and only then is the row
        /// redrawn; clicks on a row with no reward ready change nothing.
        /// </summary>
        public virtual void GiveReward(AchievementItemUi _shower)
        {
            if (_shower.data.readyReward)
            {
                _shower.data.GiveReward();
                _shower.UpdateData();
            }
        }

        /// <summary>
        /// The enum value is used directly as the array index, so the order of
        /// SpecialData.Achivment must match the order of the achivments array.
        /// </summary>
        public void Use(SpecialData.Achivment _type)
        {
            achivments[(int)_type].Use();
        }

        public void Use(SpecialData.Achivment _type, ObscuredInt _value)
        {
            achivments[(int)_type].Use(_value);
        }
        public void Save()
        {
            for (int i = 0; i < countAchivment; i++)
            {
                achivments[i].Save();
            }
        }

        public void Load()
        {
            countAchivment = achivments.Length;
            for (int i = 0; i < countAchivment; i++)
            {
                achivments[i].Load();
            }

        }

        public void OnEnable()
        {
            EventManager.instance.Save += Save;
        }

        /// <summary>
        /// Saves once more before leaving the save event, so progress made since the last global
        /// save is kept.
        /// </summary>
        public void OnDisable()
        {
            Save();
            EventManager.instance.Save -= Save;
        }
    }
}

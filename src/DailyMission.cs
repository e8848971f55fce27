/*
 * Runs a daily queue of missions. Once per calendar day it draws length distinct missions from the
 * missions assets and saves them; only the head of the list is active. Use advances the head when
 * the reported mission matches its name, and readyReward then blocks further progress until Claim
 * pays the reward and removes the head. The list is stored as JSON through Data.SetString and the
 * day number through Data.SetInt. The shower is refreshed after each change and stays hidden until
 * the tutorial reaches startMission.
 */
using System.Collections.Generic;
using UnityEngine;
using Dalsaza.Tool.Number;
using Dalsaza.Helper.Singleton;
using Dalsaza.system.Currency;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;
using System.Linq;
using System;
using static Dalsaza.SpecialData.Language;
using Dalsaza.system.Language;
using static Dalsaza.SpecialData;

public class DailyMission : StateBase
{
    [System.Serializable]
    public class Item
    {
        public string name;
        public string title;
        public int now;
        public int capecity;

        [JsonIgnore]
        public CurrencyManager.CurrencyNeeded reward { get => GameManager.dailyMission.Findreward(name); }
        [JsonIgnore]
        public ObscuredBool ready { get => now >= capecity; }

        /// <summary>
        /// Counts one step and reports whether the goal is met; with capecity 3 the third call
        /// returns true.
        /// </summary>
        public bool Use()
        {
            now++;
            return ready;
        }
    }
    public Tutorial startMission;
    public DailyMissionData[] missions;
    public List<Item> missionSelected;
    public Number index;
    public KeyWord[] keyWords;
    public ObscuredBool readyReward = false;
    /// <summary>
    /// Counts the mission being worked on, not the finished ones: with length 5 and 3 items left it
    /// shows "3/5".
    /// </summary>
    public string doneCount => ((int)length - missionSelected.Count + 1).ToString() + "/" + length.ToString();
    public ObscuredInt length=5;
    [System.Serializable]
    public class KeyWord
    {
        public string key;
        public Soldiers value;
    }
    public enum Msision
    {
        Defeat_Enemy,
        Spawn_Units,
        Spawn_FirtsSoldier,
        Spawn_SecondSoldier,
        Spawn_ThirdSoldier,
    }

    [Header("-> Showe")]
    public DailyMissionShower shower;
    public void Init()
    {
        // An empty JSON list is the default, so a first run deserializes to an empty list.
        var save = JsonConvert.DeserializeObject<List<Item>>(Data.instance.GetString("DailyMissions", JsonConvert.SerializeObject(new List<Item>())));
        // The day is stored as a day number, so only the same date reuses the save.
        if (Data.instance.GetInt("Day_DailyMission", -10) == (DateTime.Now.Date - DateTime.MinValue).Days)
        {
            // AddRange appends to whatever missionSelected already holds; readyReward is not
            // saved, so it is rebuilt from the head item.
            missionSelected.AddRange(save);
            if (missionSelected.Count > 0)
                readyReward = missionSelected[0].ready;
        }
        else
        {
           
            List<DailyMissionData> missionTemp = new List<DailyMissionData>();
            missionTemp.AddRange(missions);
            missionSelected.Clear();
            for (int i = 0; i < length; i++)
            {
                // Each pick is removed from missionTemp, so the drawn missions are distinct, and
                // missions needs at least length entries; the localized title and the goal from
                // GetValue are fixed at draw time and saved.
                int indexSelected = UnityEngine.Random.RandomRange(0, missionTemp.Count);
             
                missionSelected.Add(new Item
                {
                    name = missionTemp[indexSelected].name,
                    now = 0,
                    title = FindKeyWord(LanguageController.Instance.GetString(missionTemp[indexSelected].title)),
                    capecity = missionTemp[indexSelected].GetValue()
                });
           
                missionTemp.RemoveAt(indexSelected);

            }
          
            // Storing today's day number makes later Init calls on the same day restore this list
            // instead of drawing again.
            Data.instance.SetInt("Day_DailyMission", (DateTime.Now.Date - DateTime.MinValue).Days);
            readyReward = false;
        }
        // Saving here also persists a freshly drawn list; the shower receives Claim as its button
        // handler.
        Save();
        shower.Init(Claim);

        UpdateShower();
    }

    /// <summary>
    /// Linear search by asset name; the first match wins.
    /// </summary>
    internal CurrencyManager.CurrencyNeeded Findreward(string _name)
    {
        for (int i = 0,len=missions.Length; i < len; i++)
        {
            if (missions[i].name == _name)
                return missions[i].reward;
        }

        return null;
    }

    public void Use(Msision _mission)
    {
        // Until the tutorial reaches startMission, mission events are dropped and nothing is
        // saved.
        if (TutorialManager.Instance.state < startMission)
        {
            print("Turorial Block Mission");
            return;
        }
        if (missionSelected.Count == 0)
            return;
        if (readyReward == true)
            return;
        // Only the head counts, and the enum name must equal the asset name exactly, e.g.
        // Msision.Spawn_Units matches an asset named Spawn_Units.
        if (missionSelected[0].name == _mission.ToString())
        {
            if(missionSelected[0].Use())
                readyReward = true;
            UpdateShower();

        }
        Save();
    }
    /// <summary>
    /// The shower is refreshed in the main menu and gameplay, hidden in card, upgrade, shop and
    /// merge screens, and left as is in settings.
    /// </summary>
    public override void UpdateAction(GameManager.State _state)
    {
        base.UpdateAction(_state);

        switch (_state)
        {
            case GameManager.State.MainMenu:
                UpdateShower();
                break;
            case GameManager.State.Card:
                shower.Hide();
                break;
            case GameManager.State.Upgrade:
                shower.Hide();
                break;
            case GameManager.State.Shop:
                shower.Hide();
                break;
            case GameManager.State.Game_Merge:
                shower.Hide();
                break;
            case GameManager.State.GamePlay:
                UpdateShower();
                break;
            case GameManager.State.Setting:
                break;

        }
    }
    public void Claim()
    {
        // Nothing happens until the head is ready; the reward is sent from the claim button's
        // position, then the next mission becomes the head.
        if (readyReward == true)
        {
            CurrencyManager.Instance.AddCurrency(missionSelected[0].reward, shower.claim_btn.transform.position, "DailyMision", missionSelected[0].name, 3);
            missionSelected.RemoveAt(0);
            UpdateShower();

            readyReward = false;
            Save();

        }

    }
    public void Save()
    {
        Data.instance.SetString("DailyMissions", JsonConvert.SerializeObject(missionSelected));
    }
    public void UpdateShower()
    {
        if(TutorialManager.Instance.state<startMission)
        {
            print("Turorial Block Mission");
            shower.Hide();
            return;
        }
        if (missionSelected.Count == 0)
        {
            shower.Hide();
            return;
        }
        shower.UpdateShow(missionSelected[0], doneCount);
    }

    /// <summary>
    /// Only the first keyword found is used, but every occurrence of that key is replaced with its
    /// localized soldier name.
    /// </summary>
    public string FindKeyWord(string _value)
    {
        for (int i = 0, len = keyWords.Length; i < len; i++)
        {
            if(_value.Contains(keyWords[i].key))
            {
                return _value.Replace(keyWords[i].key, LanguageController.Instance.GetString(keyWords[i].value));
            }
        }
        return _value;
    }
}

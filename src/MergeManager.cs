/*
 * Runs a mode where the player buys soldiers into a capped army, arranges them with the mouse,
 * then fights a generated enemy army. Init wires the pools and panel, sets the end callbacks of
 * the two SoldierType groups and sums the category chances. While not fighting, LateUpdate routes
 * mouse input to registered Clickable objects; while GameManager.playing is true, FixedUpdate
 * drives firing, HP updates and targeting. The friendly army is stored as JSON under one Data key
 * through Save and Load. When either side's count reaches zero its callback runs LoseGame or
 * WinGame, which show a delayed reward screen whose claim pays out and rebuilds the army from
 * save.
 */
using BreakInfinity;
using CandyCoded.HapticFeedback;
using CodeStage.AntiCheat.ObscuredTypes;
using Dalsaza;
using Dalsaza.Client.Sound;
using Dalsaza.Helper.Singleton;
using Dalsaza.system.Currency;
using Dalsaza.system.Language;
using Dalsaza.Tool.ObjectPool;
using GameAnalyticsSDK;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class MergeManager : StateBase
{
    /// <summary>
    /// Request flag for a deferred save; LateUpdate consumes it on mouse release, clears it and
    /// calls Save once.
    /// </summary>
    public static bool isSave;

    /// <summary>
    /// Its nowValue is shown as the player's cup count on the pre-battle panel.
    /// </summary>
    public CurrencyManager.CurrencyName cupCurrency;

    /// <summary>
    /// Energy spent by Play; if the energy system refuses it, Play shows the energy panel and stops
    /// before any enemy is made.
    /// </summary>
    public ObscuredInt startFee = 5;
    /// <summary>
    /// True only after a mouse-down landed on a clickable, so held-button events are sent only for
    /// gestures that started on one.
    /// </summary>
    public bool click;

    public GameObject root;
    public MergePanel panel;
    public MergeUpgradePanel upgradePanel;
    public MergeNewShower soldierNewShower;
    /// <summary>
    /// Item currently selected; cleared on mouse release and by CancelSellect.
    /// </summary>
    public static ItemMerge selected;

    /// <summary>
    /// Tier order matters: MakeLevelEnemy maps sol_01, sol_02 and sol_03 to indices 0, 1 and 2, the
    /// weighted roll walks tiers in order, and FindChar and NowLevel search front to back.
    /// </summary>
    [Header("-> Header")]
    public  Category[] category;

    /// <summary>
    /// Kept in step with countClickable by AddClickable and RemoveClickable; the input loops use
    /// countClickable as their bound.
    /// </summary>
    public List<Clickable> clickables = new List<Clickable>();

    public int countClickable;
    /// <summary>
    /// Friend count at or above this makes MakeItem refuse; also shown as "count/capecity", e.g.
    /// "5/16".
    /// </summary>
    public int capecity = 16;

    public List<Clickable> clickableList = new List<Clickable>();

    [Header("-> Reward")]
    public CurrencyManager.CurrencyName typeReward;
    public RewardShower rewardShower;
    /// <summary>
    /// Money collected during a battle through AddReward; Play resets it to 0 and the reward
    /// builders add it to the entry whose type matches typeReward.
    /// </summary>
    public BigDouble totalReward;

    /// <summary>
    /// Each vector holds a (min, max) range rather than a point: limitXPlayer spans X and
    /// limitYPlayer spans Y of the player spawn rectangle.
    /// </summary>
    [Header("-> Showers")]
    public Vector2 limitXPlayer;
    public Vector2 limitYPlayer;

    /// <summary>
    /// Friendly and enemy soldier items; EmptyObject supplies the item that Born then places.
    /// </summary>
    public ObjectPool<ItemMerge> poolItemFriend;
    public ObjectPool<ItemMerge> poolItemEnemy;

    public Vector2 GetRandomPos
    {
        get
        {
            return new Vector2()
            {
                x = UnityEngine.Random.Range(limitXPlayer.x, limitXPlayer.y),
                y = UnityEngine.Random.Range(limitYPlayer.x, limitYPlayer.y)
            };
        }
    }

    /// <summary>
    /// Negates both X bounds, mirroring the player band across x = 0; a player range of 1 to 4 puts
    /// enemies between -4 and -1, with the same Y range.
    /// </summary>
    public Vector2 GetRandomPosEnemy
    {
        get
        {
            return new Vector2()
            {
                x = UnityEngine.Random.Range(-limitXPlayer.x, -limitXPlayer.y),
                y = UnityEngine.Random.Range(limitYPlayer.x, limitYPlayer.y)
            };
        }
    }

    /// <summary>
    /// Cost of one new soldier; MakeItem checks Available before spawning and calls Use only after.
    /// </summary>
    public CurrencyManager.CurrencyNeeded price;

    public int countclickableList;

    [Header("-> Showers Enemy")]
    public Vector2 limitXEnemy;
    public Vector2 limitYEnemy;

    /// <summary>
    /// Supplies the three enemy soldier lists, the displayed enemy stats, and the price for
    /// SwitchEnemy.
    /// </summary>
    public LevelEnemyEditor level;

    /// <summary>
    /// Cursor world position, recomputed every LateUpdate.
    /// </summary>
    private Vector2 cashPos;

    /// <summary>
    /// Countdown to the next DamageUnit; starts at 0, so the first battle tick fires immediately.
    /// </summary>
    private float cashDamage;

    /// <summary>
    /// Countdown to the next HP refresh and target search, reset to 0.2 s each time.
    /// </summary>
    private float cashUpdateHp;

    /// <summary>
    /// Seconds between volleys in FixedUpdate.
    /// </summary>
    [Header("-> Damage")]
    public float timeDamage= 0.5f;

    [Header("-> reward")]
    public CurrencyManager.CurrencyNeeded[] winReward;
    public CurrencyManager.CurrencyNeeded[] loseReward;
    /// <summary>
    /// Extra payout granted on top of the normal reward when a claim is made with _X2 true.
    /// </summary>
    public CurrencyManager.CurrencyNeeded videoReward;

    [Header("-> LeaderBord")]
    public LeaderBord leaderBord;

    [Header("-> Banner")]
    public AdsBannerInterstitial banner;

    /// <summary>
    /// Init sets friend.end to LoseGame and enemy.end to WinGame, so whichever side empties first
    /// decides the battle.
    /// </summary>
    public SoldierType friend = new SoldierType();
    public SoldierType enemy = new SoldierType();

    private BigDouble _sum = 0;
    /// <summary>
    /// Enables mouse handling in LateUpdate; StartWar clears it and Init and both reward claims set
    /// it again.
    /// </summary>
    private bool manageSodier;

    /// <summary>
    /// Must run before Show or any input: it sets the end callbacks that SoldierType.Remove invokes
    /// and computes sumChance, which GetRandomSoldier rolls against.
    /// </summary>
    public void Init()
    {
        poolItemEnemy.Init();
        poolItemFriend.Init();
        panel = FindObjectOfType<MergePanel>(true);
        panel.Init(this);

        friend.end = LoseGame;
        enemy.end = WinGame;

        level.DeleteGame();

        // Sum of all category chances, used as the exclusive upper bound of the roll in
        // GetRandomSoldier. Four categories at the default 25 give 100.
        sumChance = 0;
        for (int i = 0; i < category.Length; i++)
        {
            sumChance += category[i].Chance;
        }
        manageSodier = true;
    }

    /// <summary>
    /// Destroys all tracked characters of both sides and hides every pooled item; Show calls this
    /// before loading so soldiers are not doubled.
    /// </summary>
    public void Clear()
    {
        friend.Clear();
        enemy.Clear();
        poolItemFriend.HideAll();
        poolItemEnemy.HideAll();
    }

    public void ReMakeSoldeirs()
    {
        Load();
    }

    /// <summary>
    /// Outside battle: a press goes only to the first hit clickable in list order; a held button
    /// goes to every hit clickable; a release goes to every hit one in reverse order, then clears
    /// selection and flushes a pending save.
    /// </summary>
    void LateUpdate()
    {
        if (GameManager.playing)
        {
            return;
        }

        if(!manageSodier)
        {
            return;
        }

        cashPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        if (Input.GetMouseButtonDown(0))
        {
            for (int i = 0; i < countClickable; i++)
            {
                if (clickables[i].ClickableChekClick(cashPos))
                {
                    clickables[i].ClickableOnMouseDown(cashPos);
                    click = true;
                    // Returning here ensures only one clickable receives the press.
                    return;
                }
            }
        }
        else if (Input.GetMouseButton(0) && click)
        {
            for (int i = 0; i < countClickable; i++)
            {
                if (clickables[i].ClickableChekClick(cashPos))
                {
                    clickables[i].ClickableOnMouse(cashPos);
                }
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            // Walking from the end keeps unvisited indices valid if a handler removes its own
            // entry through RemoveClickable.
            for (int i = countClickable - 1; i > -1; i--)
            {
                if (clickables[i].ClickableChekClick(cashPos))
                {
                    clickables[i].ClickableOnMouseUp(cashPos);
                }
            }

            if (selected != null)
            {
                selected.CancelSellect();
                selected = null;

                ClearSelect();
                ShowSelect(null);
            }

            click = false;

            // Saving here writes once per completed gesture instead of on every drag frame.
            if (isSave)
            {
                isSave = false;
                Save();
            }
        }
    }

    /// <summary>
    /// Runs only during battle; with the defaults it fires every 0.5 s and refreshes HP and targets
    /// every 0.2 s, counting down in fixed steps.
    /// </summary>
    public void FixedUpdate()
    {
        if(!GameManager.playing)
        {
            return;
        }

        if (cashDamage <= 0)
        {
            cashDamage = timeDamage;
            DamageUnit();
        }

        if (cashUpdateHp <= 0)
        {
            // HP is refreshed before targets are searched again.
            UpdateState();
            cashUpdateHp = 0.2f;

            FindTarget();
        }

        cashUpdateHp -= Time.fixedDeltaTime;
        cashDamage -= Time.fixedDeltaTime;
    }

    /// <summary>
    /// Rebuilds the view from saved data: activate, destroy current soldiers, load, then return the
    /// panel to its main screen.
    /// </summary>
    public void Show()
    {
        root.SetActive(true);
        Clear();
        ReMakeSoldeirs();
        panel.ShowMain();
        GameManager.merge = true;
    }
    public void Hide()
    {
        root.SetActive(false);
    }

    /// <summary>
    /// Draws each rectangle by its four edges from the (min, max) pairs: blue for the player, red
    /// for the enemy.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        Debug.DrawLine(new Vector2(limitXPlayer.x, limitYPlayer.x), new Vector2(limitXPlayer.x, limitYPlayer.y), Color.blue);
        Debug.DrawLine(new Vector2(limitXPlayer.y, limitYPlayer.x), new Vector2(limitXPlayer.y, limitYPlayer.y), Color.blue);

        Debug.DrawLine(new Vector2(limitXPlayer.x, limitYPlayer.x), new Vector2(limitXPlayer.y, limitYPlayer.x), Color.blue);
        Debug.DrawLine(new Vector2(limitXPlayer.x, limitYPlayer.y), new Vector2(limitXPlayer.y, limitYPlayer.y), Color.blue);

        Debug.DrawLine(new Vector2(limitXEnemy.x, limitYEnemy.x), new Vector2(limitXEnemy.x, limitYEnemy.y), Color.red);
        Debug.DrawLine(new Vector2(limitXEnemy.y, limitYEnemy.x), new Vector2(limitXEnemy.y, limitYEnemy.y), Color.red);

        Debug.DrawLine(new Vector2(limitXEnemy.x, limitYEnemy.x), new Vector2(limitXEnemy.y, limitYEnemy.x), Color.red);
        Debug.DrawLine(new Vector2(limitXEnemy.x, limitYEnemy.y), new Vector2(limitXEnemy.y, limitYEnemy.y), Color.red);
    }

    /// <summary>
    /// One stored soldier: its character name and world position, serialized as an array element
    /// with Newtonsoft.Json.
    /// </summary>
    [Serializable]
    public class SoldierSaveData
    {
        public SpecialData.Language.Soldiers name;
        public Vector2 pos;
    }

    /// <summary>
    /// A missing or empty "Merge_01" value yields no soldiers; otherwise each entry is spawned with
    /// the data FindChar finds for its name, passing false as Born's third argument where MakeEnemy
    /// passes true.
    /// </summary>
    public void Load()
    {
        int countLoad = 0;

        SoldierSaveData[] datas;
        if (Data.instance.GetString("Merge_01", "") == "")
        {
            datas = new SoldierSaveData[]
            {
            };
        }
        else
        {
            datas = JsonConvert.DeserializeObject<SoldierSaveData[]>(Data.instance.GetString("Merge_01", ""));
            countLoad = datas.Length;
        }

        for (int i = 0, c = countLoad; i < c; i++)
        {
            poolItemFriend.EmptyObject.Born(datas[i].pos, FindChar((int)datas[i].name), false);
        }

        // Uses the loaded count, e.g. 5 entries with capecity 16 show "5/16".
        panel.SetCapecity(countLoad.ToString() + "/" + capecity.ToString());

        print("Load Data");
        print(JsonConvert.SerializeObject(datas));
    }

    public void Save()
    {
        print("-------------< Save >----------------");

        // With zero friends it returns before writing, so the previously stored JSON stays in
        // Data.
        if (friend.count == 0)
        {
            return;

        }

        SoldierSaveData[] datas = new SoldierSaveData[friend.count];
        for (int i = 0; i < friend.count; i++)
        {
            datas[i] = new SoldierSaveData();

            // Array order follows friend.characaters, so Load respawns in list order.
            datas[i].name = friend.characaters[i].Name;
            datas[i].pos = friend.characaters[i].transform.position;
        }

        print(JsonConvert.SerializeObject(datas));

        Data.instance.SetString("Merge_01", JsonConvert.SerializeObject(datas));
        // The string is written to Data first, then GameManager.SaveData runs.
        GameManager.SaveData();
        panel.SetCapecity(friend.count.ToString() + "/" + capecity.ToString());
    }

    /// <summary>
    /// Replaces the enemy army: clears it, loads level data and spawns each list entry at a
    /// mirrored random position, then fills the comparison panel.
    /// </summary>
    public void MakeLevelEnemy()
    {
        poolItemEnemy.HideAll();
        enemy.Clear();

        level.LoadDataEnemy();

        for (int i = 0, c = level.sol_01.soldiers.Count; i < c; i++)
        {
            MakeEnemy(new MergeDataEnemy.Soldier()
            {
                pos = GetRandomPosEnemy,
                soldier = category[0].items[level.sol_01.soldiers[i] - 1]
            });
        }

        for (int i = 0, c = level.sol_02.soldiers.Count; i < c; i++)
        {
            MakeEnemy(new MergeDataEnemy.Soldier()
            {
                pos = GetRandomPosEnemy,
                soldier = category[1].items[level.sol_02.soldiers[i] - 1]
            });
        }

        for (int i = 0, c = level.sol_03.soldiers.Count; i < c; i++)
        {
            MakeEnemy(new MergeDataEnemy.Soldier()
            {
                pos = GetRandomPosEnemy,
                soldier = category[2].items[level.sol_03.soldiers[i] - 1]
            });
        }

        panel.nameEnemy_txt.text = leaderBord.GetRandomname;
        panel.cupEnemy_txt.text = level.cup.ToString();
        panel.countEnemy_txt.text = level.count.ToString();
        panel.hpEnemy_txt.text = level.hp.ToString("N2");
        panel.damageEnemy_txt.text = level.damage.ToString("N2");

        panel.nameFriend_txt.text = "خودم";
        // Friendly stats come from the cup currency, the current friend count and the card's
        // already formatted HP and damage text.
        panel.cupFriend_txt.text = GameManager.mergeManager.cupCurrency.nowValue.ToInt().ToString();
        panel.countFriend_txt.text = GameManager.mergeManager.friend.count.ToString();
        panel.hpFriend_txt.text = GameManager.card.hp_txt.text;
        panel.damageFriend_txt.text = GameManager.card.damage_txt.text;
    }

    /// <summary>
    /// ResetHp after Born gives each new enemy full HP.
    /// </summary>
    public void MakeEnemy(MergeDataEnemy.Soldier _data)
    {
        var item = poolItemEnemy.EmptyObject;
        item.Born(_data.pos, _data.soldier, true);
        item.characater.ResetHp();
    }

    /// <summary>
    /// Capacity is checked first; if affordable, a rolled soldier spawns inside the player
    /// rectangle, the price is paid, the army saved and the device vibrated. The tutorial checks
    /// below run whether or not a soldier was bought.
    /// </summary>
    public void MakeItem()
    {
        if (friend.count >= capecity)
        {
            panel.ShowNoCapecity();
            return;
        }
        if (price.Available)
        {
            poolItemFriend.EmptyObject.Born(new Vector2()
            {
                x = UnityEngine.Random.Range(limitXPlayer.x, limitXPlayer.y),
                y = UnityEngine.Random.Range(limitYPlayer.x, limitYPlayer.y)
            }, GetRandomSoldier, false);

            price.Use("Merge", "MakeItem");

            Save();

            GameManager.Vibrate(2);
        }

        // Thresholds: 4 or more friends advance the wait step, plus the second step when the
        // "Merge" pref equals 1; 7 or more advance the next step.
        if (friend.count > 3)
        {
            Singleton<TutorialManager>.Instance.Next(SpecialData.Tutorial.Wait_Merge);

            if (PlayerPrefs.GetInt("Merge", 0) == 1)
            {
                Singleton<TutorialManager>.Instance.Next(SpecialData.Tutorial.Tou__Merge);
            }
        }

        if (friend.count >= 7)
        {
            Singleton<TutorialManager>.Instance.Next(SpecialData.Tutorial.Ten_Soldier);
        }
    }
    /// <summary>
    /// Returns the item to spawn for a new friendly soldier. When
    /// exactly one friend exists, it always returns the first item of category 1. Otherwise it
    /// rolls a weighted category. For example, with chances 25/25/25/25 and rnd = 60, the loop
    /// subtracts until rnd drops below 0, which selects index 2.
    /// </summary>
    public MergeSoldierData GetRandomSoldier
    {
        get
        {
            if (friend.count == 1)
            {
                return category[1].items[0];
            }
            int result = -1;
            int rnd = UnityEngine.Random.Range(0, sumChance);
            print(rnd + " / " + sumChance);
            while (rnd >= 0)
            {
                result += 1;
                rnd -= category[result].Chance;
            }
            result = Mathf.Clamp(result, 0, category.Length);
            // Returns the category's item at its current upgrade level, not an item picked by the
            // roll.
            return category[result].GetLast;
        }
    }

    /// <summary>
    /// Enemies fire before friends within each volley.
    /// </summary>
    public void DamageUnit()
    {
        enemy.Fire();
        friend.Fire();
    }

    public void UpdateState()
    {
        enemy.UpdateHp();
        friend.UpdateHp();
    }

    public void FindTarget()
    {
        enemy.FindTarget();
        friend.FindTarget();
    }

    /// <summary>
    /// The playing check makes a second call a no-op; clearing playing stops FixedUpdate and
    /// enemies are removed before the win screen appears 1.5 s later.
    /// </summary>
    public void WinGame()
    {
        if (!GameManager.playing)
        {
            return;
        }
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Merge:Win");
        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "Level");

        GameManager.playing = false;

        enemy.Clear();
        Time.timeScale = 1;
        StartCoroutine(DelayWin());

        GameManager.playing = false;
    }

    /// <summary>
    /// One soldier tier: its item chain, the upgrade data choosing the current item, and its weight
    /// in the spawn roll.
    /// </summary>
    [Serializable]
    public class Category
    {
        public string name;
        public MergeSoldierData[] items;
        public Dalsaza.Tool.Upgrade.UpgradeData index;

        /// <summary>
        /// Takes the third value of the current upgrade level as the item index, e.g. 2.0 gives
        /// items[2]. When that index differs from the stored "Lock"+name pref, it stores it and
        /// sends one analytics event, so each level change is reported once.
        /// </summary>
        public MergeSoldierData GetLast
        {
            get
            {
                if (PlayerPrefs.GetInt("Lock" + name, 0) != (int)index.nowLevel.values[2].value.ToDouble())
                {
                    PlayerPrefs.SetInt("Lock" + name, (int)index.nowLevel.values[2].value.ToDouble());
                    GameAnalytics.NewDesignEvent("Merge:LevelUp:" + name + ":" + ((int)index.nowLevel.values[2].value.ToDouble()).ToString());
                }
                return items[(int)index.nowLevel.values[2].value.ToDouble()];
            }
        }

        /// <summary>
        /// Relative weight in GetRandomSoldier; a tier with 0 is skipped by the roll.
        /// </summary>
        public int Chance = 25;
    }

    /// <summary>
    /// Characters of one side with a count that Add and Remove keep equal to the list size.
    /// </summary>
    [Serializable]
    public class SoldierType
    {
        public int count;
        public List<Characater> characaters = new List<Characater>();

        public UnityEngine.Events.UnityAction end;

        /// <summary>
        /// In play mode each character's Clear runs and the object is destroyed; in edit mode
        /// DestroyImmediate is used, as Destroy is not allowed there. The count resets without
        /// invoking end.
        /// </summary>
        public void Clear()
        {
            for (int i = characaters.Count - 1; i > -1; i--)
            {
                if (Application.isPlaying)
                {
                    characaters[i].Clear();
                    Destroy(characaters[i].gameObject);
                }
                else
                {
                    DestroyImmediate(characaters[i].gameObject);
                }
            }
            characaters.Clear();
            count = 0;
        }

        public void Add(Characater _char)
        {
            characaters.Add(_char);
            count++;
        }

        /// <summary>
        /// Count drops only when the character was in the list; reaching zero invokes end, which
        /// Init must have set.
        /// </summary>
        public void Remove(Characater characater)
        {
            if (characaters.Remove(characater))
            {
                count--;
                if (count == 0)
                {
                    end.Invoke();
                }
            }
        }

        public void Fire()
        {
            for (int i = 0; i < count; i++)
            {
                characaters[i].Fire();
            }
        }

        public void UpdateHp()
        {
            for (int i = 0; i < count; i++)
            {
                characaters[i].UpdataDamage();
            }
        }

        public void FindTarget()
        {
            for (int i = 0; i < count; i++)
            {
                characaters[i].FindTarget();
            }
        }

        /// <summary>
        /// Scratch fields reused by FindNear between calls.
        /// </summary>
        int indexCash;
        float distanceCash = 10000;
        float distance;

        /// <summary>
        /// Returns the character closest to _pos, or null when the side is empty; if every
        /// character is 10000 or more units away, the first one is returned.
        /// </summary>
        internal Hp FindNear(Vector2 _pos)
        {
            indexCash = -1;
            distanceCash = 10000;
            for (int i = 0; i < count; i++)
            {
                distance = Vector2.Distance(_pos, characaters[i].transform.position);
                if (distance < distanceCash)
                {
                    indexCash = i;
                    distanceCash = distance;
                }
            }

            if (indexCash == -1)
            {
                if (count == 0)
                {
                    return null;
                }
                return characaters[0];
            }

            return characaters[indexCash];
        }

        /// <summary>
        /// One list is reused, so each FindTargets call overwrites the previous result; callers
        /// must finish with it before calling again.
        /// </summary>
        List<Hp> targets = new List<Hp>();

        internal IEnumerable<Hp> FindTargets(Vector3 _pos, float _distance)
        {
            targets.Clear();

            for (int i = 0; i < count; i++)
            {
                // Strictly closer than _distance; the Vector3 argument is converted to Vector2,
                // dropping z.
                if (Vector2.Distance(_pos, characaters[i].transform.position) < _distance)
                {
                    targets.Add(characaters[i]);
                }
            }

            return targets;
        }
    }

    /// <summary>
    /// Exclusive upper bound of the spawn roll, computed in Init.
    /// </summary>
    private int sumChance;
    private CurrencyManager.CurrencyNeeded[] cashReward;

    /// <summary>
    /// Waits 1.5 s or 0.5 s, then builds the payout: e.g. a lose reward of 10 in typeReward's
    /// currency plus totalReward 25 shows as 35.
    /// </summary>
    IEnumerator DelayLose(bool _delay)
    {
        if (_delay)
        {
            yield return new WaitForSeconds(1.5f);
        }else
        {
            yield return new WaitForSeconds(0.5f);
        }

        Singleton<SoundController>.Instance.Play((int)GameManager.level.lose_sfx);

        cashReward = new CurrencyManager.CurrencyNeeded[loseReward.Length];
        for (int i = 0, c = loseReward.Length; i < c; i++)
        {
            cashReward[i] = new CurrencyManager.CurrencyNeeded
            {
                count = loseReward[i].count,
                type = loseReward[i].type,
            };
            if (cashReward[i].type == typeReward.type)
            {
                cashReward[i].count += totalReward;
            }
        }

        // The claim callback receives only the X2 flag, so ClaimRewardLose rebuilds the same
        // amounts itself.
        GameManager.level.gameOver.Show(cashReward, ClaimRewardLose, true);
        GameManager.level.stainPool.HideAll();

        Singleton<TutorialManager>.Instance.Next(Dalsaza.SpecialData.Tutorial.Three_GameOver);
        Singleton<TutorialManager>.Instance.Next(Dalsaza.SpecialData.Tutorial.Sec_GameOver);
        Singleton<TutorialManager>.Instance.Next(Dalsaza.SpecialData.Tutorial.First_GameOver);
    }

    /// <summary>
    /// Same payout build as DelayLose from winReward after a fixed 1.5 s, and also shows the rate
    /// panel.
    /// </summary>
    IEnumerator DelayWin()
    {
        yield return new WaitForSeconds(1.5f);

        Singleton<SoundController>.Instance.Play((int)GameManager.level.win_sfx);

        cashReward = new CurrencyManager.CurrencyNeeded[winReward.Length];
        for (int i = 0, c = cashReward.Length; i < c; i++)
        {
            cashReward[i] = new CurrencyManager.CurrencyNeeded
            {
                count = winReward[i].count,
                type = winReward[i].type,
            };
            if (cashReward[i].type == typeReward.type)
            {
                cashReward[i].count += totalReward;
            }
        }

        GameManager.level.win.Show(cashReward, ClaimRewardWin, true);

        Time.timeScale = 1;

        GameManager.level.stainPool.HideAll();
        GameManager.rate.Show();

        Singleton<TutorialManager>.Instance.Next(Dalsaza.SpecialData.Tutorial.Three_GameOver);
        Singleton<TutorialManager>.Instance.Next(Dalsaza.SpecialData.Tutorial.Sec_GameOver);
        Singleton<TutorialManager>.Instance.Next(Dalsaza.SpecialData.Tutorial.First_GameOver);
    }

    /// <summary>
    /// Mirrors WinGame: the playing check blocks repeats, and the lose screen appears after the
    /// longer delay.
    /// </summary>
    public void LoseGame()
    {
        if (!GameManager.playing)
        {
            return;
        }

        GameManager.playing = false;

        Time.timeScale = 1;

        StartCoroutine(DelayLose(true));

        GameManager.playing = false;
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Merge:GameOver");
        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, "Level");

    }

    /// <summary>
    /// Show runs first to restore the army from save; rewards are recomputed from winReward and
    /// totalReward, paid from the win panel's button position, then X2 adds videoReward or a banner
    /// is shown instead. Input is re-enabled last.
    /// </summary>
    public void ClaimRewardWin(bool _X2)
    {
        Show();

        cashReward = new CurrencyManager.CurrencyNeeded[winReward.Length];
        for (int i = 0, c = cashReward.Length; i < c; i++)
        {
            cashReward[i] = new CurrencyManager.CurrencyNeeded()
            {
                count = winReward[i].count,
                type = winReward[i].type,
            };
            if (cashReward[i].type == typeReward.type)
            {
                cashReward[i].count += totalReward;
            }
        }

        GameManager.SetState(GameManager.State.Game_Merge);

        for (int i = 0; i < cashReward.Length; i++)
        {
            CurrencyManager.Instance.AddCurrency(cashReward[i],
                GameManager.level.win.mainMenu_btn.transform.position, "Merge", "EndGame", 3);
        }

        panel.UpdateValue(0);

        if (_X2)
        {
            CurrencyManager.Instance.AddCurrency(videoReward,
                GameManager.level.win.mainMenu_btn.transform.position, "Merge", "EndGame", 3);
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Merge:Ads:X2");
        }
        else
        {
            banner.Show();
        }

        manageSodier = true;
    }

    /// <summary>
    /// Same as ClaimRewardWin but pays loseReward; the payout still starts from the win panel's
    /// button position.
    /// </summary>
    public void ClaimRewardLose(bool _X2)
    {
        Show();

        cashReward = new CurrencyManager.CurrencyNeeded[loseReward.Length];
        for (int i = 0, c = loseReward.Length; i < c; i++)
        {
            cashReward[i] = new CurrencyManager.CurrencyNeeded()
            {
                count = loseReward[i].count,
                type = loseReward[i].type,
            };
            if (cashReward[i].type == typeReward.type)
            {
                cashReward[i].count += totalReward;
            }
        }

        GameManager.SetState(GameManager.State.Game_Merge);

        for (int i = 0; i < cashReward.Length; i++)
        {
            CurrencyManager.Instance.AddCurrency(cashReward[i],
                GameManager.level.win.mainMenu_btn.transform.position, "Merge", "EndGame", 3);
        }

        panel.UpdateValue(0);

        if (_X2)
        {
            CurrencyManager.Instance.AddCurrency(videoReward,
                GameManager.level.win.mainMenu_btn.transform.position, "Merge", "EndGame", 3);
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Merge:Ads:X2");
        }
        else
        {
            banner.Show();
        }

        manageSodier = true;
    }

    /// <summary>
    /// Only Game_Merge shows this mode; the listed menu states hide it and any other state leaves
    /// it as is.
    /// </summary>
    public override void UpdateAction(GameManager.State _state)
    {
        base.UpdateAction(_state);

        switch (_state)
        {
            case GameManager.State.MainMenu:
                Hide();
                break;
            case GameManager.State.Card:
                Hide();
                break;
            case GameManager.State.Upgrade:
                Hide();
                break;
            case GameManager.State.Shop:
                Hide();
                break;
            case GameManager.State.GamePlay:
                Hide();
                break;
            case GameManager.State.Game_Merge:
                Show();
                break;
        }
    }

    /// <summary>
    /// Always returns null.
    /// </summary>
    public PlaceMerge FindEmpetyObject()
    {
        return null;
    }

    /// <summary>
    /// Keeps countClickable equal to the list size.
    /// </summary>
    public void AddClickable(Clickable _clickable)
    {
        clickables.Add(_clickable);
        countClickable++;
    }

    /// <summary>
    /// Decrements only when the entry was actually in the list.
    /// </summary>
    public void RemoveClickable(Clickable _clickable)
    {
        if (clickables.Remove(_clickable))
        {
            countClickable--;
        }
    }

    internal Hp FindNearPlayerSoldier(Vector2 _pos)
    {
        return friend.FindNear(_pos);
    }

    internal Hp FindNearEnemySoldier(Vector2 _pos)
    {
        return enemy.FindNear(_pos);
    }

    /// <summary>
    /// Compares the stored integer with each item's character name and returns the first match
    /// across all tiers, or null when none matches.
    /// </summary>
    public MergeSoldierData FindChar(int _name)
    {
        for (int i = 0, c = category.Length; i < c; i++)
        {
            for (int j = 0, d = category[i].items.Length; j < d; j++)
            {
                if ((int)category[i].items[j].character.Name == _name)
                {
                    return category[i].items[j];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Coroutine: pays startFee in energy, shows loading for 1 to 1.5 s, builds the enemy, opens
    /// the pre-battle screen and resets the battle money to 0.
    /// </summary>
    public IEnumerator Play()
    {
        Singleton<TutorialManager>.Instance.Next(Dalsaza.SpecialData.Tutorial.First_Attack);

        if (GameManager.energySystem.Use(startFee) == false)
        {
            GameManager.energySystem.ShowPanel();
            yield break;
        }

        panel.Loading = true;
        yield return new WaitForSeconds(UnityEngine.Random.RandomRange(1, 1.5f));

        panel.Loading = false;

        MakeLevelEnemy();
        panel.ShowSelectWar();

        Singleton<TutorialManager>.Instance.Next(Dalsaza.SpecialData.Tutorial.Wait_Attack);

        totalReward = 0;
        panel.ShowMoney(totalReward);
    }

    /// <summary>
    /// Drops the prepared enemy and returns to the main screen without fighting.
    /// </summary>
    public void BackToPlay()
    {
        panel.ShowMain();
        poolItemEnemy.HideAll();
        enemy.Clear();
    }

    /// <summary>
    /// Disables mouse handling and sets playing so FixedUpdate starts; targets are found once at
    /// once so the first volley has them.
    /// </summary>
    public void StartWar()
    {
        manageSodier = false;

        GameManager.merge = true;
        GameManager.playing = true;

        FindTarget();

        panel.ShowGamePlay();
        GameManager.SetState(GameManager.State.GamePlay_Merge);

        Singleton<SoundController>.Instance.Play((int)SoundType.BUTTON_CLICK);
        GameAnalytics.NewDesignEvent("Merge:Play");
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "Level");

        CancelSellect();
    }

    /// <summary>
    /// Runs only when the switch price is paid; the integer Random.Range(1, 2) always returns 1, so
    /// loading lasts one second.
    /// </summary>
    public IEnumerator SwitchEnemy()
    {
        if (level.priceChangeEnemy.Use("Merge", "SwitchEnemy"))
        {
            panel.Loading = true;
            yield return new WaitForSeconds(UnityEngine.Random.Range(1, 2));
            panel.Loading = false;
            MakeLevelEnemy();
        }
    }

    public void CancelSellect()
    {
        if (selected != null)
        {
            selected.CancelSellect();
            selected = null;
        }
    }

    /// <summary>
    /// For each friend whose tier's current item deals more damage than its gun, spawns that item
    /// at its position and hides the old one, then saves. Walking from the end keeps unvisited
    /// entries in place if hiding removes characters from the list.
    /// </summary>
    internal void ChekLevelUp()
    {
        for (int i = friend.count - 1; i > -1; i--)
        {
            if (NowLevel(friend.characaters[i].Name).damage > friend.characaters[i].gun.damage)
            {
                poolItemFriend.EmptyObject.Born((Vector2)friend.characaters[i].transform.position, NowLevel(friend.characaters[i].Name), false);
                friend.characaters[i].transform.GetComponentInChildren<ItemMerge>(true).Hide();
            }
        }
        Save();
    }

    /// <summary>
    /// The inner loop stops one short, so the last item of a tier never matches and null is
    /// returned for it; items[1] gives items[2].
    /// </summary>
    public MergeSoldierData NextLevel(SpecialData.Language.Soldiers _name)
    {
        for (int i = 0, c = category.Length; i < c; i++)
        {
            for (int j = 0, d = category[i].items.Length - 1; j < d; j++)
            {
                if (_name == category[i].items[j].character.Name)
                {
                    return category[i].items[j + 1];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the matched tier's current item via GetLast, whichever item in the tier matched.
    /// </summary>
    public MergeSoldierData NowLevel(SpecialData.Language.Soldiers _name)
    {
        for (int i = 0, c = category.Length; i < c; i++)
        {
            for (int j = 0, d = category[i].items.Length; j < d; j++)
            {
                if (_name == category[i].items[j].character.Name)
                {
                    return category[i].GetLast;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Passes _item to every active friendly item; ShowSelect(null) is used on release to reset
    /// them.
    /// </summary>
    public void ShowSelect(ItemMerge _item)
    {
        for (int i = 0; i < poolItemFriend.lengthItems; i++)
        {
            if (poolItemFriend.Items[i].gameObject.activeSelf)
            {
                poolItemFriend.Items[i].SetSelect(_item);
            }
        } 
    }

    /// <summary>
    /// Reaches every friendly pool item, active or not.
    /// </summary>
    public void ClearSelect()
    {
        for (int i = 0; i < poolItemFriend.lengthItems; i++)
        {
            poolItemFriend.Items[i].ClearSelect();
        }
    }

    /// <summary>
    /// Plays the reward animation toward the HUD money text; totalReward grows only when it
    /// completes.
    /// </summary>
    internal void AddReward(BigDouble _value, Vector2 _startPos)
    {
        rewardShower.Show(typeReward.GetSprite, _startPos,
                Camera.main.ScreenToWorldPoint(GameManager.level.HUD.money_txt.transform.position), () =>
                {
                    totalReward = totalReward + _value;

                    panel.ShowMoney(totalReward);
                });
    }

    /// <summary>
    /// LateUpdate hit-tests with ClickableChekClick before calling the down, held or up handler.
    /// </summary>
    public interface Clickable
    {
        bool ClickableChekClick(Vector2 _pos);
        void ClickableOnMouseDown(Vector2 _pos);
        void ClickableOnMouseUp(Vector2 _pos);
        void ClickableOnMouse(Vector2 _pos);
    }

    
}

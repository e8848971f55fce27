/*
 * Runs one battle between the friend and enemy sides and turns its result into currency. Entering
 * the GamePlay state calls StartGame, which resets both sides, loads the current stage and wave
 * from the time line, clears the running reward and sets the playing flag. From then on,
 * LateUpdate drives fixed-interval damage ticks. AddReward grows the total as each reward
 * animation reaches the HUD. Win or Lose stops play, waits, and shows a result screen whose
 * callback pays the reward through MainMenu and returns to the MainMenu state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dalsaza.Helper.Singleton;
using Dalsaza.system.Currency;
using Dalsaza.Client.Sound;
using static Dalsaza.SpecialData;
using Dalsaza.Tool.ObjectPool;
using static Dalsaza.system.Currency.CurrencyManager;
using GameAnalyticsSDK;
using BreakInfinity;
using UnityEngine.Events;

public class LevelManager : StateBase
{
    public FriendManager friend;
    public EnemyManager enemy;
    [Header("-> UI")]
    public GameOver gameOver;
    public HudController HUD;
    public Win win;
    [Header("-> Reward")]
    public CurrencyManager.CurrencyName typeReward;
    public RewardShower rewardShower;
    public BigDouble totalReward;
    /// <summary>
    /// Seconds left until the next damage tick, counted down with scaled time in Damage.
    /// </summary>
    float cashDamage;

    [Header("-> Video")]
    public AdsUnit extraFood_ads;
    public AdsUnit timeUp_ads;

    [Header("-> Damage")]
    public float timeDamage = 0.5f;

    [Header("-> Stain")]
    public ObjectPool<GameObjectPoolDefault> stainPool;
    
    [Header("-> Sfx")]
    public Dalsaza.SpecialData.Sound.Sfx start_sfx;
    public Dalsaza.SpecialData.Sound.Sfx win_sfx;
    public Dalsaza.SpecialData.Sound.Sfx lose_sfx;
    internal void Init()
    {
        HUD.Init();
        gameOver.Init();
        win.Init();
        stainPool.Init();

    }

    /// <summary>
    /// Time scale saved by Pause so that Continue can restore it.
    /// </summary>
    float timeScaleCash;

    void LateUpdate()
    {
        // There are no ticks while GameManager.merge is set; Damage also checks the playing flag
        // itself.
        if (!GameManager.merge)
        {
            Damage();
        }
    }

    internal void StartGame()
    {
        gameObject.SetActive(true);
        HUD.Show();

        enemy.Restart();

        enemy.SetFinalTarget(enemy);

        enemy.Init();

        enemy.Play();

        friend.SetData(GameManager.timeLine.now.nowStage);
        friend.Init();
        friend.Restart();

        friend.SetFinalTarget(friend);

        // The reward restarts at zero for each battle, and the HUD is refreshed right away so the
        // previous amount does not stay on screen.
        totalReward = 0;

        GameManager.level.HUD.ShowMoney(totalReward);


        // Resets any speed-up left by TimesUp in a previous battle.
        Time.timeScale = 1;

        GameManager.playing = true;
        GameManager.merge = false;
        // Both sides take their data again from timeLine.now before InitAds sizes the ad rewards.
        UpdateBase();

        InitAds();

        Singleton<SoundController>.Instance.Play((int)start_sfx);

        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, GameManager.timeLine.now.nowStage.name);
    }
    public void UpdateBase()
    {
        enemy.data = GameManager.timeLine.now.nowWave;
        friend.SetData(GameManager.timeLine.now.nowStage);
        friend.ShowBase(GameManager.timeLine.now.nowStage.enviroment);

        enemy.ShowBase(GameManager.timeLine.now.nowWave.baseObj);
    }
    public override void UpdateAction(GameManager.State _state)
    {
        base.UpdateAction(_state);

        switch (_state)
        {
            // Returning to MainMenu reloads the bases for the currently selected stage and resets
            // both sides.
            case GameManager.State.MainMenu:
                UpdateBase();
                friend.Restart();
                enemy.Restart();
                break;
            case GameManager.State.GamePlay:
                friend.gameObject.SetActive(true);
                enemy.gameObject.SetActive(true);

                StartGame();
                break;
            // Game_Merge turns off the enemy object and hides both sides.
            case GameManager.State.Game_Merge:

                enemy.gameObject.SetActive(false);
                friend.Hide();
                enemy.Hide();
                break;
            default:
                break;
        }

    }

    public void Lose(bool _delay)
    {
        enemy.End();
        // Setting timeScale to 1 before starting the coroutine makes its WaitForSeconds, which
        // runs on scaled time, last the full 3 or 0.5 seconds even after TimesUp.
        Time.timeScale = 1;
        StartCoroutine(DelayLose(_delay));
        GameManager.playing = false;
        HUD.Hide();

        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, GameManager.timeLine.now.nowStage.name);
    }
    IEnumerator DelayLose(bool _delay)
    {
        if (_delay)
        {
            yield return new WaitForSeconds(3f);
        }
        else
        {
            yield return new WaitForSeconds(0.5f);
        }
        Singleton<SoundController>.Instance.Play((int)lose_sfx);

        // A lost battle with no earnings still pays a minimum of 9.
        if (totalReward == 0)
        {
            totalReward = 9;
        }

        // MainMenu is the close callback, so the reward is paid and the state changes only when
        // the player leaves the game-over screen.
        gameOver.Show(new CurrencyNeeded()
        {
            type = typeReward.type,
            count = totalReward
        }, MainMenu, true);
        Time.timeScale = 1;
        stainPool.HideAll();
    }

    public void Win()
    {
        enemy.End();

        GameManager.playing = false;
        Time.timeScale = 1;
        HUD.Hide();
        StartCoroutine(DelayWin());

        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, GameManager.timeLine.now.nowStage.name);
    }
    IEnumerator DelayWin()
    {
        yield return new WaitForSeconds(3f);

        Singleton<SoundController>.Instance.Play((int)win_sfx);
        // The amount shown adds the stage's fixed reward to the collected total; for example, 120
        // collected plus a stage reward of 50 shows 170.
        win.Show(new CurrencyNeeded()
        {
            type = typeReward.type,
            count = totalReward + GameManager.timeLine.now.nowStage.reward.count
        }, (bool value) =>
        {
            // The wave advances only after the player dismisses the win screen, and before the
            // battle menu saves.
            GameManager.timeLine.WinWave();
            MainMenu(value);

            GameManager.rate.Show();
        }, true);
        Time.timeScale = 1;
        stainPool.HideAll();
    }
    /// <summary>
    /// Pays the collected total, doubled when _X2 is true (150 becomes 300), starting from the win
    /// screen's button position. It then broadcasts MainMenu, which also triggers GameManager's
    /// pending save.
    /// </summary>
    public void MainMenu(bool _X2)
    {
        GameManager.playing = false;
        if (_X2)
        {
            Instance.AddCurrency(new CurrencyNeeded()
            {
                count = totalReward * 2,
                type = typeReward.type
            }, GameManager.level.win.mainMenu_btn.transform.position, "Level", "Reward");
        }
        else
        {
            Instance.AddCurrency(new CurrencyNeeded()
            {
                count = totalReward,
                type = typeReward.type
            }, GameManager.level.win.mainMenu_btn.transform.position, "Level", "Level");
        }


        GameManager.SetState(GameManager.State.MainMenu);
    }

    /// <summary>
    /// Pause and Continue work as a pair: Continue restores whatever the last Pause stored, for
    /// example 1.5 if TimesUp was active.
    /// </summary>
    public void Pause()
    {
        timeScaleCash = Time.timeScale;
        Time.timeScale = 0;
    }
    public void Continue()
    {
        Time.timeScale = timeScaleCash;
    }

    internal void AddReward(BigDouble _value, Vector2 _startPos)
    {
        // totalReward grows only in the completion callback, after the icon reaches the HUD money
        // text (converted from screen to world position), so the total lags behind the animation.
        rewardShower.Show(typeReward.GetSprite, _startPos, Camera.main.ScreenToWorldPoint(GameManager.level.HUD.money_txt.transform.position), () =>
        {
            totalReward += _value;
            GameManager.level.HUD.ShowMoney(totalReward);

        });



    }

    /// <summary>
    /// StartGame does not reset cashDamage, so the countdown carries across battles. When it is at
    /// or below zero, both sides are damaged and updated and the countdown reloads. With the
    /// default 0.5 at 60 fps, that is about every 30 frames, or about 20 frames when timeScale is
    /// 1.5.
    /// </summary>
    public void Damage()
    {
        if (!GameManager.playing)
        {
            return;
        }
        if (cashDamage <= 0)
        {
            cashDamage = timeDamage;
            friend.DamageUnit();
            enemy.DamageUnit();
            friend.UpdateState();
            enemy.UpdateState();

        }
        // The countdown uses scaled time, so Pause (timeScale 0) freezes it.
        cashDamage -= Time.deltaTime;
    }
    int countAddFood;
    public void InitAds()
    {
        // Food granted by the extra-food ad is twice the first friend pool prefab's powerNeeded
        // plus the power upgrade index; for example, 2 * 3 + 4 = 10. The same number becomes the
        // ad label.
        countAddFood = 2 * friend.pools[0].prefab.powerNeeded + (int)GameManager.upgrade.power.data.index;
        extraFood_ads.Init(countAddFood.ToString(), AddExtraFood);
        timeUp_ads.Init("X1.5", TimesUp);

    }
    public void AddExtraFood()
    {
        friend.AddPower(countAddFood);
    }
    public void TimesUp()
    {
        // Matches the X1.5 label given to the ad in InitAds; StartGame, Lose and Win each set the
        // scale back to 1.
        Time.timeScale = 1.5f;
    }

    public void ShowStain(Vector2 _pos)
    {
        // Takes a free object from the stain pool; stains stay visible until HideAll runs after a
        // result screen opens.
        stainPool.EmptyObject.Show(_pos);
    }
}

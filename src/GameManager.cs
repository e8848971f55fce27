/*
 * Bootstraps the scene and serves as a static hub through which the other managers reach each
 * other. Awake finds each manager, including inactive ones, stores it in a static field and calls
 * its Init in a fixed order. Start then enters the Game_Merge state and shows a banner. State
 * changes go through SetState, which stores the new State and invokes every handler in the action
 * delegate; StateBase components add and remove themselves there as they are enabled and disabled.
 * GameManager is itself such a component and uses the broadcast to save data once when the player
 * comes back to MainMenu from Card, Upgrade, Shop or GamePlay.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using System;
using Dalsaza.Helper.Singleton;
using GameAnalyticsSDK;

public class GameManager : StateBase
{
    public bool ShowLog;
   

    public static LevelManager level;
    public static MainMenu mainMenu;

    public static Upgrade upgrade;
    public static CardController card;
    public static TimeLineManager timeLine;
    public static Enviroment enviroment;
    public static DailyMission dailyMission;
    public static CameraShake shake;
    public static EffectManager effect;
    public static TutorialManager tutorial;
    public static MergeManager mergeManager;
    public static Dalsaza.Controller.Rate.Rate rate;
    public static EnergySystem energySystem;
    static internal SettingPage setting;

    /// <summary>
    /// Multicast handler list filled through AddAction and RemoveAction. It is null while nobody is
    /// subscribed, which is why both SetState overloads check it before calling.
    /// </summary>
    public static Action<State> action;

    public static State state;
    public static bool playing
    {
        get { return _playing; }
        set { _playing = value; }
    }
    /// <summary>
    /// While this is true, LevelManager.LateUpdate skips its damage ticks; LevelManager.StartGame
    /// resets it to false.
    /// </summary>
    static internal bool merge = false;

    public enum State
    {
        MainMenu,
        Card,
        Upgrade,
        Shop,
        GamePlay,
        Setting,
        Game_Merge,
        GamePlay_Merge,
        Selecenemy_Merge,
        LeaderBord

    }
    public static bool _playing;

    public static string[] format = { "", "K", "M", "B", "T", "A", "B", "C", "D", "E", "F", "G" };
    void Awake()
    {
        // Caps rendering at 60 frames per second and keeps the screen from dimming while the game
        // runs.
        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        //Find Obj
        mainMenu = FindObjectOfType<MainMenu>(true);
        timeLine = FindObjectOfType<TimeLineManager>(true);
        level = FindObjectOfType<LevelManager>(true);
        enviroment = FindObjectOfType<Enviroment>(true);
        upgrade = FindObjectOfType<Upgrade>(true);
        card = FindObjectOfType<CardController>(true);
        dailyMission = FindObjectOfType<DailyMission>(true);
        shake = FindObjectOfType<CameraShake>(true);
        effect = FindObjectOfType<EffectManager>(true);
        tutorial = FindObjectOfType<TutorialManager>(true);
        mergeManager = FindObjectOfType<MergeManager>(true);
        rate = FindObjectOfType<Dalsaza.Controller.Rate.Rate>(true);

        //Init
        tutorial.Init();
        timeLine.Init();
        level.Init();
        mainMenu.Init();
        enviroment.Init();
        upgrade.Init();
        card.Init();
        effect.Init();
        dailyMission.Init();
        mergeManager.Init();
        timeLine.now.UpdateShower();

        // Detaches this object so it sits at the root of the scene hierarchy.
        transform.parent = null;

        GameAnalytics.Initialize();
        GameAnalytics.onInitialize += OnGameAnalyticsInitialize;

        // In the editor logging stays on; in builds it follows the ShowLog inspector flag.
        if (!Application.isEditor)
        {
            Debug.unityLogger.logEnabled = ShowLog;
        }

    }
    void OnGameAnalyticsInitialize(object sender, bool e)
    {
        Debug.Log("--------GAAAAAAAA");
        Debug.Log(sender.ToString()+"________" + e.ToString());
    }
    public void Start()
    {
        SetState(State.Game_Merge);

        print("-------<Load Banner>-----------");
        Singleton<AdsController>.Instance.ShowBanner();
    }
    /// <summary>
    /// Handlers run synchronously in subscription order, so by the time SetState returns every
    /// enabled StateBase has reacted to the new state.
    /// </summary>
    public static void SetState(State _state)
    {
        state = _state;
        print("state _ " + _state.ToString());
        if (action != null)
        {
            action(state);
        }
    }

    /// <summary>
    /// Numeric overload that casts without a range check and does not log. For example, 6 becomes
    /// Game_Merge, and an out-of-range number reaches handlers as an unnamed State that falls into
    /// their default branches.
    /// </summary>
    public static void SetState(int _state)
    {
        state = (State)_state;
        if (action != null)
        {
            action(state);
        }
    }

    public static void AddAction(Action<State> _action)
    {
        action += _action;
    }
    public static void RemoveAction(Action<State> _action)
    {
        action -= _action;
    }

    public override void UpdateAction(State _state)
    {
        base.UpdateAction(_state);

        switch (_state)
        {
            case State.MainMenu:
                // Saves once per return: the flag set by the Card, Upgrade, Shop and GamePlay
                // cases is consumed here, so repeated MainMenu broadcasts do not save again.
                if (save)
                {
                    save = false;
                    Data.instance.Save();
                }
                print(Screen.currentResolution.width + "+" + Screen.currentResolution.height);
                enviroment.Show();

                break;
            case State.Card:
                save = true;
                {
                    Singleton<TutorialManager>.Instance.Next(Dalsaza.SpecialData.Tutorial.ShowCard);
                }
                break;
            case State.Upgrade:
                save = true;
                Singleton<TutorialManager>.Instance.Next(Dalsaza.SpecialData.Tutorial.Show_Upgrade);
                break;
            case State.Shop:
                save = true;
                break;
            case State.GamePlay:
                save = true;
                break;
            case State.Game_Merge:
                enviroment.Hide();
                break;
            case State.Setting:
                break;
            case State.GamePlay_Merge:

                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Marks a visit to another screen since the last save; it is read and cleared only in the
    /// MainMenu case.
    /// </summary>
    private bool save;

    public static void SaveData()
    {
        Data.instance.Save();
        energySystem.Save();
    }
    /// <summary>
    /// The string argument is ignored; this instance overload just forwards to the static SaveData.
    /// </summary>
    public void SaveData(string str)
    {
        SaveData();
    }
    /// <summary>
    /// Maps 0, 1 and 2 to light, medium and heavy haptics; any other value does nothing.
    /// </summary>
    public static void Vibrate(int _value)
    {

        switch (_value)
        {
            case 0:
                CandyCoded.HapticFeedback.HapticFeedback.LightFeedback();
                break;
            case 1:
                CandyCoded.HapticFeedback.HapticFeedback.MediumFeedback();
                break;
            case 2:
                CandyCoded.HapticFeedback.HapticFeedback.HeavyFeedback();
                break;
        }
    }
}

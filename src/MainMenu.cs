/*
 * Drives the menu UI. Its buttons move the game between states, and its state handler switches the
 * header, main and footer panels and sets a localized title. Init wires each button to one
 * handler, enters Game_Merge through ShowMainMenu and reads the time line's stage bounds, so
 * timeLine must already be initialised. Each footer tab method broadcasts its state first and then
 * leaves only its own button non-interactable, marking the current tab.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Dalsaza.Helper.Singleton;
using Dalsaza.system.Language;
using static Dalsaza.SpecialData;
using RTLTMPro;

public class MainMenu : StateBase
{
    [Header("-> Header")]
    public RTLTextMeshPro title_txt;
    
    [Header("-> Main")]
    public Button start_btn;
    public Button next_btn;
    public Button prev_btn;
    public Button setting_btn;
    [Header("-> Footer")]
    public Button mainMenu_btn;
    public Button upgrade_btn;
    public Button card_btn;
    public Button shop_btn;
    public Button merge_btn;

    public GameObject header;
    public GameObject main;
    public GameObject footer;
    public void Init()
    {
        ShowMainMenu();
        // Clearing before adding keeps repeated Init calls from stacking duplicate handlers on the
        // same button.
        start_btn.onClick.RemoveAllListeners();
        start_btn.onClick.AddListener(StartGame);

        upgrade_btn.onClick.RemoveAllListeners();
        upgrade_btn.onClick.AddListener(Upgrade);

        mainMenu_btn.onClick.RemoveAllListeners();
        mainMenu_btn.onClick.AddListener(ShowMainMenu);

        card_btn.onClick.RemoveAllListeners();
        card_btn.onClick.AddListener(ShowCard);

        shop_btn.onClick.RemoveAllListeners();
        shop_btn.onClick.AddListener(ShowShop);

        setting_btn.onClick.RemoveAllListeners();
        setting_btn.onClick.AddListener(ShowSetting);

        merge_btn.onClick.RemoveAllListeners();
        merge_btn.onClick.AddListener(ShowMerge);


        UpdateWave();
    }
    public void StartGame()
    {
        GameManager.SetState(GameManager.State.GamePlay);
    }

    public void ShowSetting()
    {
        GameManager.setting.Show();
    }
    /// <summary>
    /// This tab enters the LeaderBord state. UpdateAction has no case for that state, so the panels
    /// keep the layout left by the previous state.
    /// </summary>
    public void ShowMerge()
    {
        GameManager.SetState(GameManager.State.LeaderBord);
        mainMenu_btn.interactable   = true;
        upgrade_btn.interactable    = true;
        card_btn.interactable       = true;
        shop_btn.interactable       = true;
        merge_btn.interactable      = false;

    }
    /// <summary>
    /// The main-menu tab enters Game_Merge rather than MainMenu. MainMenu itself is entered only
    /// when LevelManager.MainMenu ends a battle.
    /// </summary>
    public void ShowMainMenu()
    {
        GameManager.SetState(GameManager.State.Game_Merge);
        mainMenu_btn.interactable =false;
        upgrade_btn.interactable = true;
        card_btn.interactable = true;
        shop_btn.interactable = true;
        merge_btn.interactable = true;

    }
    public void Upgrade()
    {
        GameManager.SetState(GameManager.State.Upgrade);
        mainMenu_btn.interactable = true;
        upgrade_btn.interactable = false;
        card_btn.interactable = true;
        shop_btn.interactable = true;
        merge_btn.interactable = true;

    }

    public void ShowCard()
    {
        GameManager.SetState(GameManager.State.Card);
        mainMenu_btn.interactable = true;
        upgrade_btn.interactable = true;
        card_btn.interactable = false;
        shop_btn.interactable = true;
        merge_btn.interactable = true;


    }

    public void ShowShop()
    {
        GameManager.SetState(GameManager.State.Shop);
        mainMenu_btn.interactable = true;
        upgrade_btn.interactable = true;
        card_btn.interactable = true;
        shop_btn.interactable = false;
        merge_btn.interactable = true;


    }

    public void NextStage()
    {
        GameManager.timeLine.now.NextStage();
    }
    public void PrevStage()
    {
        GameManager.timeLine.now.PrevStage();
    }
    /// <summary>
    /// The button states are a snapshot of timeLine.now at the moment of the call. Listeners are
    /// reset each time so that repeated calls leave exactly one handler per button.
    /// </summary>
    public void UpdateWave()
    {

        next_btn.interactable = GameManager.timeLine.now.ChekNext;
        next_btn.onClick.RemoveAllListeners();
        next_btn.onClick.AddListener(NextStage);

        prev_btn.interactable = GameManager.timeLine.now.ChekPrev;
        prev_btn.onClick.RemoveAllListeners();
        prev_btn.onClick.AddListener(PrevStage);
    }


    public override void UpdateAction(GameManager.State _state)
    {
        base.UpdateAction(_state);

        switch (_state)
        {
            // MainMenu is the only state that turns the main panel on.
            case GameManager.State.MainMenu:
                header.SetActive(true);
                main.SetActive(true);
                footer.SetActive(true);

                SetHeader(Singleton<LanguageController>.Instance.GetString(Language.Default.Battle));

                break;
            case GameManager.State.Card:
                header.SetActive(true);
                main.SetActive(false);
                footer.SetActive(true);
                SetHeader(Singleton<LanguageController>.Instance.GetString(Language.Default.Cards));


                break;
            case GameManager.State.Upgrade:

                header.SetActive(true);
                main.SetActive(false);
                footer.SetActive(true);

                SetHeader(Singleton<LanguageController>.Instance.GetString(Language.Default.Upgrades));

                break;

            case GameManager.State.Shop:

                header.SetActive(true);
                main.SetActive(false);
                footer.SetActive(true);

                SetHeader(Singleton<LanguageController>.Instance.GetString(Language.Default.Shop));

                break;
            // Battles hide the footer tabs but keep the header, titled Battle as in MainMenu.
            case GameManager.State.GamePlay:
                header.SetActive(true);
                main.SetActive(false);
                footer.SetActive(false);

                SetHeader(Singleton<LanguageController>.Instance.GetString(Language.Default.Battle));

                break;
            // Game_Merge and GamePlay_Merge leave the title unchanged, and GamePlay_Merge also
            // hides the footer.
            case GameManager.State.Game_Merge:

                header.SetActive(true);
                main.SetActive(false);
                footer.SetActive(true);

                break;
            // Setting changes nothing here; ShowSetting opens the settings page directly instead
            // of changing state.
            case GameManager.State.Setting:
                break;
            case GameManager.State.GamePlay_Merge:
                header.SetActive(true);
                main.SetActive(false);
                footer.SetActive(false);

                break;
        }
    }

    public void SetHeader(string _title)
    {
        title_txt.text = _title;

    }
}

/*
 * Drives the merge screen UI with three views: the main merge board, the match-find screen and the
 * reward display. Init wires every button to a MergeManager action and subscribes to gem changes.
 * That subscription lets the make button follow whether its price is affordable. UpdateAction
 * shows the main view only in the Game_Merge state and hides it in the other listed states.
 */
using BreakInfinity;
using Dalsaza.Client.Sound;
using Dalsaza.Helper.Singleton;
using Dalsaza.system.Currency;
using Dalsaza.system.Shop;
using Dalsaza.system.Language;
using static Dalsaza.SpecialData.Ads;
using static Dalsaza.SpecialData.Sound;
using Dalsaza.Tool.ObjectPool;
using Dalsaza.Tool.Upgrade;
using RTLTMPro;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MergePanel : StateBase
{
    public MergeManager mergeManager;
    public GameObject root;
    public Button make_btn;
    public Button play_btn;
    public Button upgrade_btn;
    public ItemSubShowerShop priceShower;
    public RTLTextMeshPro capecity_txt;
    public Animator capecityani;

    [Header("-> Header")]
    public RTLTextMeshPro title_txt;

    [Header("-> Match Find")]
    public GameObject fincMactchObj;
    public Button startFigth_btn;
    public Button change_enemy_btn;
    public CurrencyGroupShower_Item priceChangeEnemy;
    public Button back_btn;
    [Header("- -> Enemy Detail")]
    public RTLTextMeshPro nameEnemy_txt;
    public RTLTextMeshPro cupEnemy_txt;
    public RTLTextMeshPro countEnemy_txt;
    public RTLTextMeshPro hpEnemy_txt;
    public RTLTextMeshPro damageEnemy_txt;
    [Header("- -> Friend Detail")]
    public RTLTextMeshPro nameFriend_txt;
    public RTLTextMeshPro cupFriend_txt;
    public RTLTextMeshPro countFriend_txt;
    public RTLTextMeshPro hpFriend_txt;
    public RTLTextMeshPro damageFriend_txt;

    [Header("-> Reward")]
    public GameObject reward_obj;
    public RTLTextMeshPro reward_txt;

    [Header("-> Loading")]
    public GameObject loading_obj;

    /// <summary>
    /// Write-only; toggles the loading overlay.
    /// </summary>
    public bool Loading { set { loading_obj.SetActive(value); } }
    /// <summary>
    /// Listeners are removed before being added, so calling Init again does not stack duplicate
    /// handlers.
    /// </summary>
    public void Init(MergeManager _merge)
    {
        mergeManager = _merge;
        make_btn.onClick.RemoveAllListeners();
        make_btn.onClick.AddListener(MakeItem);
        play_btn.onClick.RemoveAllListeners();
        play_btn.onClick.AddListener(Play);
        upgrade_btn.onClick.RemoveAllListeners();
        upgrade_btn.onClick.AddListener(ShowUpgrade);
        startFigth_btn.onClick.RemoveAllListeners();
        startFigth_btn.onClick.AddListener(StartWar);
        change_enemy_btn.onClick.RemoveAllListeners();
        change_enemy_btn.onClick.AddListener(ChangeEnemy);
        back_btn.onClick.RemoveAllListeners();
        back_btn.onClick.AddListener(BackToMerge);
        priceChangeEnemy.Show(mergeManager.level.priceChangeEnemy);
        // Any change in gems refreshes the make button through UpdateValue.
        CurrencyManager.Instance.AddEvent(Dalsaza.SpecialData.NameCurrency.Gem, UpdateValue);
    }
    public void StartWar()
    {
        mergeManager.StartWar();
        Singleton<TutorialManager>.Instance.Next(Dalsaza.SpecialData.Tutorial.Submit_first_Attack);
    }
    public void ChangeEnemy()
    {
        StartCoroutine(mergeManager.SwitchEnemy());
    }

    public void MakeItem()
    {
        mergeManager.MakeItem();
        // Refreshes right after spending so the button reflects the new price and balance.
        UpdateValue(0);
        Singleton<TutorialManager>.Instance.Next(Dalsaza.SpecialData.Tutorial.Make_First_Soldier);
    }


    public void SetCapecity(string _value)
    {
        capecity_txt.text = _value;
    }
    #region Event
    public void ShowUpgrade()
    {
        mergeManager.upgradePanel.Show();
    }
    public void Play()
    {
        StartCoroutine(mergeManager.Play());
    }
    public void BackToMerge()
    {
        mergeManager.BackToPlay();
    }
    #endregion
    #region Funcction

    /// <summary>
    /// States not listed leave the panel as it is.
    /// </summary>
    public override void UpdateAction(GameManager.State _state)
    {
        base.UpdateAction(_state);
        switch (_state)
        {
            case GameManager.State.MainMenu:
                Hide();
                break;
            case GameManager.State.Game_Merge:
                ShowMain();
                break;
            case GameManager.State.GamePlay:
                Hide();
                break;
            case GameManager.State.Shop:
                Hide();
                break;
            case GameManager.State.Card:
                Hide();
                break;
        }
    }
    public void SetHeader(string _title)
    {
        title_txt.text = _title;
    }
    /// <summary>
    /// Opens the merge board and closes the match and reward views.
    /// </summary>
    public void ShowMain()
    {
        root.SetActive(true);
        fincMactchObj.SetActive(false);
        UpdateValue(new BigDouble(0));
        reward_obj.SetActive(false);
    }
    public void ShowGamePlay()
    {
        root.SetActive(false);
        fincMactchObj.SetActive(false);
        reward_obj.SetActive(true);
    }
    public void ShowSelectWar()
    {
        root.SetActive(false);
        fincMactchObj.SetActive(true);
    }
    /// <summary>
    /// The argument is ignored; availability and the displayed price are read from
    /// mergeManager.price.
    /// </summary>
    public void UpdateValue(BigDouble _value)
    {
        make_btn.interactable = mergeManager.price.Available;
        priceShower.Init(mergeManager.price);
    }
    public void Hide()
    {
        root.gameObject.SetActive(false);
        fincMactchObj.SetActive(false);
    }

    internal void ShowNoCapecity()
    {
        capecityani.Play("Shake");
    }

    internal void ShowMoney(BigDouble totalReward)
    {
        reward_txt.text = totalReward.ToString();
    }
    #endregion
}

/*
 * Runs the upgrade and evolution screen as a state object that reacts to GameManager state
 * changes. It fills pooled soldier items and the hp and power widgets from the timeline's current
 * stage, and switches between an upgrade tab and an evolution tab. All data is read through the
 * timeLine property, so it reflects whatever GameManager.timeLine holds at the time of the call.
 * Evolve and NextTimeLine both charge the current stage's evolve price through CurrencyManager,
 * advance the timeline, rerun GameManager.timeLine.Init, refresh this screen and the main menu,
 * and then save. Init must run first, since it sets up the pool and the button listeners.
 */
using Dalsaza.system.Currency;
using UnityEngine;
using UnityEngine.UI;
using RTLTMPro;
using Soldiers = Dalsaza.SpecialData.Language.Soldiers;
using Dalsaza.Tool.ObjectPool;
using Dalsaza.Tool.Upgrade;
using Dalsaza.Helper.Singleton;
using Dalsaza.system.Language;

public class Upgrade : StateBase
{
    public GameObject root;
    public ObjectPool<UnlockItem> poolItems;
    public Animator aniUpgrade;
    public GameObject notifReadyEvolve1, notifReadyEvolve2;
    [Header("-> Info")]
    public StageItemInfoManager info;
    public Button showInfo_btn;
    #region ->Upgrade 
    [Header("-> Upgrade ")]
    public Button upgrade_btn;
    public GameObject upgradePanel;
    public UpgradeSingle hp, power;
    #endregion

    #region Evolation 
    [Header("-> Evolation")]
    public RTLTextMeshPro title_txt;
    public Button evolation_btn;
    public GameObject evolationPanel;

    public GameObject changeTimeLinePanel;

    public Button evolve_btn, nextTimeline_btn;
    public CurrencyGroupShower_Item priceEvolve, stage_01, stage_02;
    #endregion

    public TimeLineManager timeLine { get => GameManager.timeLine; }
    public void Init()
    {
        // The pool is set up before anything else, because Show later calls HideAll and
        // EmptyObject on it.
        poolItems.Init();
        Hide();

        // Copies the localized names of the first three soldier prefabs into the Soldiers.S1 to S3
        // language slots. Indexing 0 to 2 requires soldiers to hold at least three entries. Show
        // repeats these lines so the slots follow the current stage.
        Singleton<LanguageController>.Instance.SetString(Soldiers.S1, Singleton<LanguageController>.Instance.GetString(timeLine.nowStage.soldiers[0].prefab.Name));
        Singleton<LanguageController>.Instance.SetString(Soldiers.S2, Singleton<LanguageController>.Instance.GetString(timeLine.nowStage.soldiers[1].prefab.Name));
        Singleton<LanguageController>.Instance.SetString(Soldiers.S3, Singleton<LanguageController>.Instance.GetString(timeLine.nowStage.soldiers[2].prefab.Name));

        // Clearing listeners before adding one keeps repeated Init calls from stacking duplicate
        // handlers on a single click.
        upgrade_btn.onClick.RemoveAllListeners();
        upgrade_btn.onClick.AddListener(ShowUpgrade);

        evolation_btn.onClick.RemoveAllListeners();
        evolation_btn.onClick.AddListener(ShowEvolation);

        evolve_btn.onClick.RemoveAllListeners();
        evolve_btn.onClick.AddListener(Evolve);
        nextTimeline_btn.onClick.RemoveAllListeners();
        nextTimeline_btn.onClick.AddListener(NextTimeLine);

        showInfo_btn.onClick.RemoveAllListeners();
        showInfo_btn.onClick.AddListener(ShowInfo);
    }
    public override void UpdateAction(GameManager.State _state)
    {
        base.UpdateAction(_state);
        switch (_state)
        {
            case GameManager.State.MainMenu:
                Hide();
                // At Max, the ready badges light only when endWave equals 1, the same test
                // ShowEvolve uses for nextTimeline_btn. Otherwise they follow the stage's evolve
                // Available flag.
                if (timeLine.now.Max)
                {
                    notifReadyEvolve1.SetActive(timeLine.now.endWave == 1);
                    notifReadyEvolve2.SetActive(timeLine.now.endWave == 1);
                }
                else
                {
                    notifReadyEvolve1.SetActive(timeLine.nowStage.evolve.Available);
                    notifReadyEvolve2.SetActive(timeLine.nowStage.evolve.Available);
                }
                break;
            case GameManager.State.GamePlay:
                Hide();
                break;
            case GameManager.State.Shop:
                Hide();
                break;
            // Upgrade and Setting leave root unchanged, so a Setting state does not close this
            // screen.
            case GameManager.State.Upgrade:
                break;
            case GameManager.State.Card:
                Hide();
                break;
            case GameManager.State.Game_Merge:
                Hide();
                break;
            case GameManager.State.Setting:
                break;
        }
    }
    public void Show()
    {
        root.SetActive(true);
        // HideAll clears the previous showing first. The loop below then takes one pooled
        // UnlockItem per soldier through EmptyObject, so the number of visible items equals
        // soldiers.Length.
        poolItems.HideAll();

        Singleton<LanguageController>.Instance.SetString(Soldiers.S1, Singleton<LanguageController>.Instance.GetString(timeLine.nowStage.soldiers[0].prefab.Name));
        Singleton<LanguageController>.Instance.SetString(Soldiers.S2, Singleton<LanguageController>.Instance.GetString(timeLine.nowStage.soldiers[1].prefab.Name));
        Singleton<LanguageController>.Instance.SetString(Soldiers.S3, Singleton<LanguageController>.Instance.GetString(timeLine.nowStage.soldiers[2].prefab.Name));

        for (int i = 0; i < timeLine.nowStage.soldiers.Length; i++)
        {
            poolItems.EmptyObject.Show(timeLine.nowStage.soldiers[i]);
        }

        hp.Show(timeLine.nowStage.hp);
        power.Show(timeLine.nowStage.power);

        // Show always opens on the upgrade tab.
        ShowUpgrade();
    }
    public void Hide()
    {
        root.SetActive(false);
    }
    #region Evolution 
    public void ShowEvolation()
    {
        // The button of the visible tab is disabled and the other is enabled; ShowUpgrade mirrors
        // this.
        evolation_btn.interactable = false;
        upgrade_btn.interactable = true;

        upgradePanel.SetActive(false);

        // Shows the timeline index one-based: an index value of 0 displays "1".
        title_txt.text = (timeLine.indexTimeLine.value + 1f).ToString();
        ShowEvolve();
        aniUpgrade.SetBool("Upgrade", false);

        // This uses the stage's Available flag even when ShowEvolve took the Max path, where only
        // nextTimeline_btn is visible.
        evolve_btn.interactable = timeLine.nowStage.evolve.Available;
    }
    public void ShowUpgrade()
    {
        evolation_btn.interactable = true;

        evolationPanel.SetActive(false);
        changeTimeLinePanel.SetActive(false);

        upgrade_btn.interactable = false;
        upgradePanel.SetActive(true);
        aniUpgrade.SetBool("Upgrade", true);

    }
    public void ShowEvolve()
    {
        // At Max, the next-timeline panel replaces the current-to-next stage comparison.
        if (timeLine.now.Max)
        {
            changeTimeLinePanel.SetActive(true);
            evolationPanel.SetActive(false);

            nextTimeline_btn.interactable = timeLine.now.endWave == 1;

        }
        else
        {
            evolationPanel.SetActive(true);
            changeTimeLinePanel.SetActive(false);

            stage_01.Show(
          Singleton<LanguageController>.Instance.GetString(timeLine.now.nowStage.title),
          timeLine.now.nowStage.icon
          );

            stage_02.Show(
            Singleton<LanguageController>.Instance.GetString(timeLine.now.nextStage.title),
            timeLine.now.nextStage.icon
            );

            // When Available, the price is shown as a CurrencyNeeded built from type and nowValue.
            // Otherwise the evolve object itself is passed to priceEvolve.Show.
            if (timeLine.nowStage.evolve.Available)
            {
                priceEvolve.Show(
                    new CurrencyManager.CurrencyNeeded()
                    {
                        type = timeLine.nowStage.evolve.type,
                        count = timeLine.nowStage.evolve.nowValue
                    }
                );
            }
            else
            {
                priceEvolve.Show(timeLine.nowStage.evolve);
            }
        }

    }

    public void Evolve()
    {
        // Nothing changes unless ChekCount passes. The charge reads nowValue before
        // timeLine.now.Evolve runs, so the price paid is the one set before the evolution.
        if (CurrencyManager.Instance.ChekCount(timeLine.nowStage.evolve, true))
        {
            CurrencyManager.Instance.UseCurrency((int)timeLine.nowStage.evolve.type, timeLine.nowStage.evolve.nowValue, "Evolve", timeLine.nowStage.name);
            // The order is: evolve the entry, reinitialize the timeline, refresh this panel, the
            // level base and the main menu, send analytics, then save last.
            timeLine.now.Evolve();
            GameManager.timeLine.Init();
            ShowEvolve();
            GameManager.level.UpdateBase();
            GameManager.mainMenu.ShowMainMenu();
            GameManager.mainMenu.UpdateWave();
						// Runs after Evolve and Init, so the StartStage event records the indices
						// of the stage being entered.
						GameAnalyticsSDK.GameAnalytics.NewDesignEvent("StartStage:" + timeLine.indexTimeLine.value + ":" + timeLine.now.indexStage.value);
						GameManager.SaveData();
        }
    }
    public void NextTimeLine()
    {
        // Like Evolve, spends the current stage's evolve price only if ChekCount passes.
        if (!CurrencyManager.Instance.ChekCount(timeLine.nowStage.evolve, true))
            return;
        // The charge and the EndTimeLine event use the timeline index from before NextTimeLine
        // advances it.
        CurrencyManager.Instance.UseCurrency((int)timeLine.nowStage.evolve.type, timeLine.nowStage.evolve.nowValue, "NextTimeLine", timeLine.nowStage.name);
				GameAnalyticsSDK.GameAnalytics.NewDesignEvent("EndTimeLine:" + timeLine.indexTimeLine.value);
        // After the advance, now.Evolve and Init run, followed by the same refresh and save steps
        // as Evolve, but no StartStage event is sent.
        timeLine.NextTimeLine();
        timeLine.now.Evolve();
        GameManager.timeLine.Init();
        ShowEvolve();
        GameManager.level.UpdateBase();
        GameManager.mainMenu.ShowMainMenu();
        GameManager.mainMenu.UpdateWave();
        GameManager.SaveData();
    }

    #endregion


    public void ShowInfo()
    {
        // Hands the whole timeline to the info panel.
        info.Show(timeLine);
    }
}

/*
 * Shows an end-of-level reward panel. Show hides every reward slot, fills one slot per reward in
 * order, and either starts the doubling ad with DoubleCoin as its callback or hides it. MainMenu
 * hides the panel and passes the x2 flag to the callback given to Show. Show has to run before
 * DoubleCoin or MainMenu, because both use what it stored.
 */
using Dalsaza.system.Currency;
using RTLTMPro;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GameOver : MonoBehaviour
{
    public GameObject root;
    public Dalsaza.system.Currency.CurrencyGroupShower_Item[] reward;
    public AdsUnit ad;
    public Button mainMenu_btn;

    UnityAction<bool> mainMenu;
    bool x2;
    CurrencyManager.CurrencyNeeded[] rewardValue;

    public void Init()
    {
        Hide();
    }

    public void DoubleCoin()
    {
        root.SetActive(true);

        ad.gameObject.SetActive(false);
        // The ad's reward replaces the display in the last filled slot; with two rewards that is
        // slot 1. rewardValue itself is left unchanged.
        reward[rewardValue.Length - 1].Show(ad.reward);
        x2 = true;
    }

    public void MainMenu()
    {
        Hide();
        mainMenu(x2);
    }

    public void Show(CurrencyManager.CurrencyNeeded _reward, UnityAction<bool> _mainMenu, bool _showX2)
    {
        CurrencyManager.CurrencyNeeded[] _rewards = { _reward };
        Show(_rewards , _mainMenu, _showX2);
    }

    public void Show(CurrencyManager.CurrencyNeeded[] _reward, UnityAction<bool> _mainMenu, bool _showX2)
    {
        for (int i = 0; i < reward.Length; i++)
        {
            reward[i].Hide();
        }
        mainMenu = _mainMenu;
        // Reset on every Show, so only a doubling during this showing reaches the callback.
        x2 = false;
        rewardValue = _reward;
        root.SetActive(true);
        // Slots are filled by position, so the reward array must not be longer than the slot
        // array.
        for (int i = 0; i < rewardValue.Length; i++)
        {
            reward[i].Show(rewardValue[i]);
        }

        if (_showX2)
        {
            ad.Init("X2", DoubleCoin);
        }
        else
        {
            ad.Hide();
        }
        mainMenu_btn.onClick.RemoveAllListeners();
        mainMenu_btn.onClick.AddListener(MainMenu);
    }
    public void Hide()
    {
        root.SetActive(false);
    }
}

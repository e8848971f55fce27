/*
 * Shows the reward panel after a level, with one slot per reward. Show copies the rewards into its
 * own array. DoubleCoin, run when the optional ad completes, then adds the ad's reward to each
 * entry of the same currency type and redraws it without touching the caller's data. MainMenu
 * hides the panel and tells the callback from Show whether doubling happened.
 */
using Dalsaza.system.Currency;
using RTLTMPro;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Win : MonoBehaviour
{
    public GameObject root;
    public Dalsaza.system.Currency.CurrencyGroupShower_Item[] reward;
    public AdsUnit ad;
    public Button mainMenu_btn;

    bool x2;
    CurrencyManager.CurrencyNeeded[] rewardValue;
    UnityAction<bool> mainMenu;

    public void Init()
    {
        Hide();
    }

    public void DoubleCoin()
    {
        root.SetActive(true);

        ad.gameObject.SetActive(false);
        // For example, rewards of coin 100 and gem 5 with an ad reward of coin 100 show coin 200
        // and gem 5. An ad reward of a type that is not present changes nothing on screen.
        for (int i = 0; i < rewardValue.Length; i++)
        {
            if (ad.reward.type == rewardValue[i].type)
            {
                rewardValue[i].count += ad.reward.count;

                reward[i].Show(rewardValue[i]);
            }
        }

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
        Show(_rewards, _mainMenu, _showX2);
    }

    public void Show(CurrencyManager.CurrencyNeeded[] _reward, UnityAction<bool> _mainMenu, bool _showX2)
    {
        for (int i = 0; i < reward.Length; i++)
        {
            reward[i].Hide();
        }

        mainMenu = _mainMenu;
        x2 = false;
        // Each entry is rebuilt as a new CurrencyNeeded, so the additions in DoubleCoin stay
        // inside this panel.
        rewardValue = new CurrencyManager.CurrencyNeeded[_reward.Length];
        for (int i = 0; i < rewardValue.Length; i++)
        {
            rewardValue[i] = new CurrencyManager.CurrencyNeeded()
            {
                type = _reward[i].type,
                count = _reward[i].count
            };
        }
        root.SetActive(true);
        // Slots are filled by position, so there must be at least as many slots as rewards.
        for (int i = 0; i < _reward.Length; i++)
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

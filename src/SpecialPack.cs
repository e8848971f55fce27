/*
 * Offers a one-time shop pack once the tutorial reaches showTou. The show button appears only
 * while the PlayerPrefs flag named packageName is 0. Buying goes through ShopManager, and its
 * callback grants each reward, sets the flag and hides the button again. Rewards and showersReward
 * are paired by index.
 */
using Dalsaza.Helper.Singleton;
using Dalsaza.system.Currency;
using Dalsaza.system.Shop;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using static Dalsaza.SpecialData;
public class SpecialPack : MonoBehaviour
{
    public Tutorial showTou;
    public GameObject root;
    public string packageName;
    public CurrencyManager.CurrencyNeeded[] rewards;
    [Header("-> Shower")]
    public CurrencyGroupShower_Item[] showersReward;
    public Button buy_btn, close_btn, show_btn;
    private void OnEnable()
    {
        // Before the required tutorial step, the button stays hidden whatever the purchase flag
        // is.
        if (Singleton<TutorialManager>.Instance.state >= showTou)
        {
            Init();
        }
        else
        {
            show_btn.gameObject.SetActive(false);
        }
    }
    public void Init()
    {
        if (PlayerPrefs.GetInt(packageName, 0) == 0)
        {
            show_btn.onClick.RemoveAllListeners();
            show_btn.onClick.AddListener(Show);
            show_btn.gameObject.SetActive(true);
        }
        else
        {
            show_btn.gameObject.SetActive(false);
        }
    }
    public void Show()
    {
        root.SetActive(true);
        for (int i = 0; i < showersReward.Length; i++)
        {
            showersReward[i].Show(rewards[i]);
        }
        close_btn.onClick.RemoveAllListeners();
        close_btn.onClick.AddListener(Hide);
        buy_btn.onClick.RemoveAllListeners();
        buy_btn.onClick.AddListener(Purchuse);
        // The market is started while the panel is open and stopped in Hide.
        ShopManager.Instance.StartMarket();
    }
    public void Hide()
    {
        root.SetActive(false);
        ShopManager.Instance.StopMarket();
    }
    public void Purchuse()
    {
        ShopManager.Instance.Purchuse(packageName, AddReward);
    }
    public void AddReward()
    {
        Hide();
        for (int i = 0; i < rewards.Length; i++)
        {
            // Each reward flies from its matching shower's position, so showersReward needs at
            // least as many entries as rewards.
            CurrencyManager.Instance.AddCurrency(rewards[i], showersReward[i].transform.position, "Shop", "SpecialPack", 8);
        }
        PlayerPrefs.SetInt(packageName, 1);
        // Reruns the check, which now sees the flag set to 1 and hides the show button.
        Init();
    }
}

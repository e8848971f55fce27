/*
 * Pooled shop entry for one soldier. Show displays either the unlocked view or the locked view
 * with its price and unlock button. While the object is active, a CurrencyManager event re-checks
 * affordability whenever the price's currency changes, so the button stays enabled only while the
 * player can pay. Unlock spends the price, marks the soldier unlocked, redraws the entry and saves
 * the game data.
 */
using BreakInfinity;
using Dalsaza.Helper.Singleton;
using Dalsaza.system.Currency;
using Dalsaza.system.Language;
using Dalsaza.Tool.ObjectPool;
using RTLTMPro;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UnlockItem : MonoBehaviour, ObjectPoolInterface
{
    public StageData.Soldier soldier;
    public RTLTextMeshPro name_txt;
    public Image icon_img;
    public CurrencyGroupShower_Item priceShower;
    public Button unlock_btn;
    public GameObject lock_obj, Unlock_obj;

    private void OnEnable()
    {
        // The subscription is keyed by the price's currency type and this transform, and OnDisable
        // removes it with the same arguments.
        CurrencyManager.Instance.AddEvent(soldier.price.type, UpdateBtn, transform);
    }
    private void OnDisable()
    {
        CurrencyManager.Instance.RemoveEvent(soldier.price.type, UpdateBtn, transform);
    }
    public void Show(StageData.Soldier _soldier)
    {
        soldier = _soldier;
        // soldier is assigned first, so the OnEnable raised here subscribes to the new soldier's
        // currency type.
        gameObject.SetActive(true);
        name_txt.text = Singleton<LanguageController>.Instance.GetString(soldier.prefab.Name);
        icon_img.sprite = soldier.prefab.icon;
        if(_soldier.unlock)
        {
            lock_obj.SetActive(false);
            Unlock_obj.SetActive(true);
        }
        else
        {
            lock_obj.SetActive(true);
            Unlock_obj.SetActive(false);            
            priceShower.Show(_soldier.price);
            unlock_btn.onClick.RemoveAllListeners();
            unlock_btn.onClick.AddListener(Unlock);

            unlock_btn.interactable = CurrencyManager.Instance.ChekCount(_soldier.price, true);

        }
    }
    public void Unlock()
    {
        // The price is checked again on click, because the balance may have changed since the
        // button was enabled.
        if(CurrencyManager.Instance.ChekCount(soldier.price, true))
        {
            CurrencyManager.Instance.UseCurrency(soldier.price, "Unlock",name);
            soldier.unlock = true;
            Show(soldier);
            GameManager.SaveData();
        }
    }

    public bool GetState()
    {
        return gameObject.activeSelf;
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// _value is ignored; ChekCount is run again against the full price.
    /// </summary>
    public void UpdateBtn(BigDouble _value)
    {
        unlock_btn.interactable = CurrencyManager.Instance.ChekCount(soldier.price, true);
    }
}

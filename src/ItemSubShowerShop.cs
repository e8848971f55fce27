/*
 * Displays one currency amount as an icon and a formatted count. Init fills both and shows the
 * object, and Hide deactivates it.
 */
using Dalsaza.system.Currency;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ItemSubShowerShop : MonoBehaviour
{
    public Image icon_img;
    public RTLTMPro.RTLTextMeshPro count_txt;
    internal void Init(CurrencyManager.CurrencyNeeded _currency)
    {
        this.icon_img.sprite = _currency.GetSprite;
        this.count_txt.text = _currency.count.FormatCashInt();
        gameObject.SetActive(true);
    }
    public void Hide() { gameObject.SetActive(false); }
}

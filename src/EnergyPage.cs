/*
 * Shows a panel that refills energy to full for a set currency price. Start wires the fill and
 * back buttons and looks up the EnergySystem. When energy is already full, Show disables filling
 * and swaps the price display for a fixed text. Filling spends the price, tops up energy and hides
 * the panel, or opens the shop when the price can't be paid.
 */
using Dalsaza.system.Currency;
using Dalsaza.system.Shop;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EnergyPage : MonoBehaviour
{
    public GameObject root;
    [SerializeField] bool show;
    public EnergySystem energy;
    public CurrencyGroupShower_Item showerPrice;
    public CurrencyManager.CurrencyNeeded priceEnergy;
    public Button fill_btn;
    public Button back_btn;
    public RTLTMPro.RTLTextMeshPro fill_txt;
    public void Start()
    {
        // Clearing listeners first keeps a repeated Start from adding duplicate handlers.
        fill_btn.onClick.RemoveAllListeners();
        fill_btn.onClick.AddListener(Fillenergy);
        back_btn.onClick.RemoveAllListeners();
        back_btn.onClick.AddListener(Hide);
        energy = FindObjectOfType<EnergySystem>();

        showerPrice.Show(priceEnergy);
    }
    public void Show()
    {
        root.SetActive(true);
        if(energy.full)
        {
            fill_btn.interactable = false;
            show = false;
            showerPrice.gameObject.SetActive(false);
            fill_txt.gameObject.SetActive(true);
        }
        else
        {
            show = true;
            fill_btn.interactable = true;
            showerPrice.gameObject.SetActive(true);
            fill_txt.gameObject.SetActive(false);
        }
    }
    public void Hide()
    {
        root.SetActive(false);
    }
    private void FixedUpdate()
    {
        if(show)
        { 
            
        }
    }
    private void Fillenergy()
    {
        if(priceEnergy.Available)
        {
            CurrencyManager.Instance.UseCurrency(priceEnergy, "Energy", "BuyFull");
            energy.Full();
            Hide();
        }
        else
        {
            // When the price isn't available, nothing is charged and the shop is initialized and
            // shown instead.
            ShopManager.Instance.Init();
            ShopManager.Instance.Show();
        }
    }
}

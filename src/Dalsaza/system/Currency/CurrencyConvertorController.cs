/*
 * Lets the player trade a fixed amount of one currency for a fixed amount of another at the press
 * of a button. Start wires the button to Convert and fills both display tiles from the configured
 * cost and reward. OnValidate refills the tiles whenever the values change in the editor.
 */
using BreakInfinity;
using UnityEngine;
using UnityEngine.UI;

namespace Dalsaza.system.Currency
{
    public class CurrencyConvertorController : MonoBehaviour
    {

        public Button convert_Btn;

        public ItemSubShowerShop neededItem;
        public ItemSubShowerShop rewardItem;

        public CurrencyManager.CurrencyNeeded currencyNeeded;
        public CurrencyManager.CurrencyNeeded currencyReward;
        void Start()
        {
            if(convert_Btn != null)
            {
                // Clears listeners added at runtime, so a press runs only Convert.
                convert_Btn.onClick.RemoveAllListeners();
                convert_Btn.onClick.AddListener(Convert);
            }
           neededItem.Init( currencyNeeded);
           rewardItem.Init( currencyReward);
        }

        public void Convert()
        {
            // Spending and granting happen only when the balance check passes. Each call passes
            // the other currency's type as its analytics item.
            if(CurrencyManager.Instance.ChekCount(currencyNeeded, true))
            {
                CurrencyManager.Instance.UseCurrency(currencyNeeded,"Convert",currencyReward.type.ToString());
                CurrencyManager.Instance.AddCurrency(currencyReward,"Convert",currencyNeeded.type.ToString());
            }
        }
        void OnValidate()
        {
            neededItem.Init( currencyNeeded);
           rewardItem.Init( currencyReward);
        }
    }
}

/*
 * One shop tile. Init copies a ShopManager item into the tile's icon, reward slots, price label
 * and best-seller badge, then binds the buy button. Buy hands the item to ShopManager for
 * purchase. A one-time tile hides itself once its prerequisite currency is available.
 */
using Dalsaza.Helper.Singleton;
using Dalsaza.system.Currency;
using Dalsaza.system.Language;
using RTLTMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Dalsaza.system.Shop
{
    public class ItemShopController : MonoBehaviour
    {
        public Button buyBtn;
        public RTLTextMeshPro priceTxt;
        public ItemSubShowerShop[] countRewardTxt;
        public Image icon;
        public Image iconMoney_img;
        public GameObject bestselling;
        public ShopManager.Item item;
        [Header("-> One-time purchase")]
        public bool one_time_purchase;
        public CurrencyManager.CurrencyNeeded prerequisite;
        internal void Init(ShopManager.Item _item,Sprite _iconMoney)
        {
            item = _item;
            icon.sprite = _item.icon;
            int length = _item.reward.Length;
            int i;
            // Each slot shows the reward at the same index or is hidden. With three slots and two
            // rewards, slot 2 is hidden; rewards beyond the slot count are not shown.
            for (i = 0; i < countRewardTxt.Length; i++)
            {
                if (i < length)
                {
                    countRewardTxt[i].Init(_item.reward[i]);
                }
                else
                {
                    countRewardTxt[i].Hide();
                }
            }
            priceTxt.text = _item.price + " " + LanguageController.Instance.GetString(SpecialData.Language.Default.Name_Money);
            // Clearing listeners first keeps a repeated Init from binding Buy twice.
            buyBtn.onClick.RemoveAllListeners();
            buyBtn.onClick.AddListener(Buy);

            bestselling.SetActive(_item.Bestselling);
            iconMoney_img.sprite = _iconMoney;
            // A one-time item is hidden once its prerequisite is already owned, both when the tile
            // is set up (again when a store purchase is paid) and right after a purchase.
            if(one_time_purchase && prerequisite.Available){
                gameObject.SetActive(false);
            }
        }
        public void Buy()
        {
            print("Buy");
            // The clicked tile's transform is left on ShopManager before the purchase call.
            ShopManager.Instance.itemClickeck = transform;
            ShopManager.Instance.Purchuse(item);
            if(one_time_purchase && prerequisite.Available){
                gameObject.SetActive(false);
            }
        }
    }
}

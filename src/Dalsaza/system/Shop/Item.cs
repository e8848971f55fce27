/*
 * Runs the in-game shop and its in-app purchases through a store plugin. The game state machine
 * calls UpdateAction. Entering the Shop state sets up each item tile and opens the panel. Opening
 * the panel binds the store, queries inventory and prices for every item name, and subscribes the
 * purchase callbacks once. The other listed states close the panel and unbind. A successful
 * purchase is consumed before anything is granted. The consume callback then either runs a stored
 * action or credits the matching item's rewards through CurrencyManager and saves. In the editor,
 * purchases skip the store entirely.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dalsaza.system.Currency;
using UnityEngine.Events;
using GameAnalyticsSDK;
using System;
using Dalsaza.system;
using UnityEngine.UI;
using RTLTMPro;
using Dalsaza.Helper.Singleton;
using Dalsaza.system.Language;
using static Dalsaza.SpecialData;
namespace Dalsaza.system.Shop
{
    public class ShopManager : StateBase
    {
        [SerializeField] StoreType storeType = StoreType.CafeBazaar;
        /// <summary>
        /// Set in Awake, so the last ShopManager to wake is the one used.
        /// </summary>
        public static ShopManager Instance;

        public Item[] items;
        public GameObject shopPanel;

        public Sprite telegramIcon;
        public Sprite rialIcon;

        /// <summary>
        /// Guards the event subscriptions, because StartMarket runs on every shop visit; without
        /// it, each visit would add another handler and the same purchase would be handled several
        /// times.
        /// </summary>
        bool initMyket = false;
        public GameObject notif;
        public GameObject gameobjectActive;
        public Tutorial showItem;
        public void Init()
        {
            for (int i = 0; i < items.Length; i++)
            {
                items[i].Init(rialIcon);
            }

            shopPanel.SetActive(false);

            transform.parent = null;
        }
        void Awake()
        {
            Instance = this;
        }
        public void Start()
        {
            GameAnalytics.NewDesignEvent(storeType.ToString());
            // The notification dot appears only once the tutorial has reached showItem; after that
            // it mirrors whether gameobjectActive is active.
            if (Dalsaza.Helper.Singleton.Singleton<TutorialManager>.Instance.state >= showItem)
            {
                notif.SetActive(gameobjectActive.activeSelf);
            }
            else
            {
                notif.SetActive(false);
            }
        }

        /// <summary>
        /// Product ids sent to the store. It is cleared and rebuilt from item names on each
        /// StartMarket, so repeat visits add no duplicates.
        /// </summary>
        private readonly List<string> itemsList = new();

        #region Market
        public void StartMarket()
        {
            // Records that the service is bound, so Hide and StopMarket unbind only in that case.
            active = true;
            MyketPlugin.MyketIAB.init(key);
            itemsList.Clear();
            for (int i = 0; i < items.Length; i++)
            {
                itemsList.Add(items[i].name);
            }
            MyketPlugin.MyketIAB.enableLogging(true);
            MyketPlugin.MyketIAB.queryInventory(itemsList.ToArray());

            // query SKU details
            MyketPlugin.MyketIAB.querySkuDetails(itemsList.ToArray());
            if (!initMyket)
            {
                MyketPlugin.IABEventManager.purchaseSucceededEvent += OnMyketPurchaseSucceeded;
                MyketPlugin.IABEventManager.consumePurchaseSucceededEvent += OnMyketConsumePurchase;
                initMyket = true;
            }
        }
        public void StopMarket()
        {
            if (active)
            {
                MyketPlugin.MyketIAB.unbindService();
            }
            active = false;
        }
        #endregion

        internal void Show()
        {
            shopPanel.SetActive(true);
            StartMarket();
        }

        #region Items
        [Serializable]
        public class Item
        {
            public string name;
            public Sprite icon;
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat price;
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt priceTelegram;
            public CurrencyManager.CurrencyNeeded[] reward;
            public ItemShopController item;

            public bool Bestselling;

            public void Init(Sprite _sprite)
            {
                item.Init(this, _sprite);
            }
        }
        /// <summary>
        /// Tells the consume callback which kind of purchase is pending: true for a shop item,
        /// false for a package with a stored action.
        /// </summary>
        public bool active = false;
        public bool buyItem = false;
        #endregion

        #region Buy
        UnityAction action;

        public void AddReward(Item _rewards, string _category, string _item)
        {
            for (int i = 0; i < _rewards.reward.Length; i++)
            {
                // Each reward flies from the clicked tile's position, split over 8 tokens, so
                // itemClickeck must be set before a purchase completes.
                CurrencyManager.Instance.AddCurrency(_rewards.reward[i], itemClickeck.transform.position, "Shop", _rewards.name, 8);
                print(JsonUtility.ToJson(_rewards.reward[i]));
            }
            // Saved once, after every reward has been handed to CurrencyManager.
            GameManager.SaveData();
        }
        public override void UpdateAction(GameManager.State _state)
        {
            base.UpdateAction(_state);
            switch (_state)
            {
                case GameManager.State.MainMenu:
                    Hide();
                    break;
                case GameManager.State.Card:
                    Hide();
                    break;
                case GameManager.State.Upgrade:
                    Hide();
                    break;
                case GameManager.State.Shop:
                    // Init runs before Show on every entry to the shop, so the tiles are set up
                    // again each visit; entering also clears the notification dot.
                    Init();
                    Show();
                    notif.SetActive(false);
                    break;
                case GameManager.State.GamePlay:
                    Hide();
                    break;
                case GameManager.State.Game_Merge:
                    Hide();
                    break;
                // The Setting state leaves the panel as it is.
                case GameManager.State.Setting:
                    break;
                default:
                    break;
            }
        }

        public void Hide()
        {
            shopPanel.SetActive(false);
            if (active)
            {
                MyketPlugin.MyketIAB.unbindService();
            }

            active = false;
        }

        public Transform itemClickeck;
        /// <summary>
        /// In the editor, rewards are granted at once with empty analytics labels. On a device,
        /// nothing is granted until the store reports a consumed purchase.
        /// </summary>
        public void Purchuse(Item _item)
        {
            buyItem = true;
            print("Purchuse");
            if (Application.isEditor)
            {
                AddReward(_item, "", "");
            }
            else
            {
                print(_item);
                print("Purchuse _ Myket");
                MyketPlugin.MyketIAB.purchaseProduct(_item.name);
            }
        }
        string package;
        /// <summary>
        /// Only one pending action is kept, so a second call before the first completes replaces
        /// it.
        /// </summary>
        public void Purchuse(string _package, UnityAction _action)
        {
            package = _package;
            buyItem = false;
            action = _action;
            print("Purchuse");
            if (Application.isEditor)
            {
                _action.Invoke();
            }
            else
            {
                print(_package);
                print("Purchuse _ Myket");
                MyketPlugin.MyketIAB.purchaseProduct(_package);
            }
        }
        #endregion

        #region Myket

        public void OnMyketPurchaseSucceeded(MyketPlugin.MyketPurchase purchase)
        {
            print("OnMyketPurchaseSucceeded");
            // Consuming right after a successful purchase makes the product buyable again; rewards
            // wait for the consume callback.
            MyketPlugin.MyketIAB.consumeProduct(purchase.ProductId);
        }

        public void OnMyketConsumePurchase(MyketPlugin.MyketPurchase purchase)
        {
            print("OnMyketConsumePurchase");
            // Runs the stored package action, and its analytics event logs a fixed amount of
            // 29900.
            if (!buyItem)
            {
                action.Invoke();
                GameAnalytics.NewBusinessEvent("USD", 29900, "Coin Pack", package, "Game Play");
            }
            else
            {
                for (int i = 0; i < items.Length; i++)
                {
                    // Items are matched by name against the product id, so an id with no matching
                    // item grants nothing.
                    if (items[i].name == purchase.ProductId)
                    {
                        GameAnalytics.NewBusinessEvent("Purchuse : ", (int)items[i].price, "Id : ", purchase.ProductId, "Rial");
                        AddReward(items[i], "IAP", purchase.ProductId);
                        // Set up again, so a one-time tile hides now that its reward is in.
                        items[i].Init(rialIcon);
                        GameAnalytics.NewBusinessEvent("USD", (int)items[i].price, "Coin Pack", purchase.ProductId, "Game Play");

                        // Logs the first reward's value, so every item needs at least one reward.
                        print(items[i].name + "_" + items[i].reward[0].nowValue.ToString());
                        return;
                    }
                }
            }
        }
        public void OnMyketError(string obj)
        {
        }
        #endregion


        /// <summary>
        /// The handlers are removed only at quit; in the meantime initMyket keeps them from being
        /// added twice.
        /// </summary>
        void OnApplicationQuit()
        {
            // remove events from service observer
            MyketPlugin.IABEventManager.purchaseSucceededEvent -= OnMyketPurchaseSucceeded;
            MyketPlugin.IABEventManager.consumePurchaseSucceededEvent -= OnMyketConsumePurchase;
        }

        /// <summary>
        /// In this file it is used only to name the design event sent in Start.
        /// </summary>
        private enum StoreType
        {
            CafeBazaar,
            Myket,
            PlayStore,
            Telegram
        }
        private const string key = "YOUR_MYKET_PUBLIC_KEY";
    }
}

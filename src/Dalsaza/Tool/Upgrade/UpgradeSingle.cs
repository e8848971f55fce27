/*
 * Standalone upgrade row: Show draws the name, icon, values and price of an UpgradeData, and its
 * button calls LevelUp, then redraws and saves game data on success. While enabled it listens for
 * changes to the price's currency, so the button follows the balance.
 */
using Dalsaza.Helper.Singleton;
using Dalsaza.system.Currency;
using Dalsaza.system.Language;
using RTLTMPro;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Dalsaza.Tool.Upgrade
{
    [Serializable]
    public class UpgradeSingle : MonoBehaviour
    {
        [Header("-> Data")]
        public UpgradeData data;
        [Header("-> UI")]
        public Image icon_img;
        public RTLTextMeshPro name_txt;
        public RTLTextMeshPro[] value_txt;
        public CurrencyGroupShower_Item price;
        public Button upgrade_btn;
        private void OnEnable()
        {
            // Reads data.nowLevel, so data must be assigned before enable; this also loads the
            // saved index.
            CurrencyManager.Instance.AddEvent(data.nowLevel.price.type, UpdateBtn, transform);
        }
        private void OnDisable()
        {
            CurrencyManager.Instance.RemoveEvent(data.nowLevel.price.type, UpdateBtn, transform);

        }


        public void Show(UpgradeData _data)
        {
            data = _data;
            upgrade_btn.onClick.RemoveAllListeners();
            upgrade_btn.onClick.AddListener(Upgrade);
            if (data.max)
            {
                upgrade_btn.interactable = false;
                // At max the price slot shows Max and the button stays disabled.
                price.Show("Max");
            }
            else
            {
                price.Show(data.nowLevel.price);
                upgrade_btn.interactable = CurrencyManager.Instance.ChekCount(data.nowLevel.price);
            }
            // Renames the GameObject after the asset.
            name = data.name;
            name_txt.text = LanguageController.Instance.GetString(data.Name);
            icon_img.sprite = data.nowLevel.sprite;
            // value_txt must not be longer than the current level's values array.
            for (int i = 0; i < value_txt.Length; i++)
            {
                value_txt[i].text = data.nowLevel.values[i].value.FormatCash();
            }

        }
        public void Init()
        {
            Show(data);
        }
        public void UpdateBtn(BreakInfinity.BigDouble _value)
        {
            // Checks max as well, since at max nowLevel still holds a price.
            upgrade_btn.interactable = !data.max && CurrencyManager.Instance.ChekCount(data.nowLevel.price);
        }

        void Upgrade()
        {
            if (data.LevelUp())
            {
                Show(data);

                GameManager.SaveData();
            }
        }
    }
}

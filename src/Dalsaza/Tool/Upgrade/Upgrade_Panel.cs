/*
 * Upgrade screen. On enable it wires its buttons and initializes every UpgradeShower tile with
 * itself as parent. A tile click calls Show(UpgradeShower), which fills the detail panel with that
 * upgrade's sprite, name, price, stars and value rows. The upgrade button levels it up and redraws
 * both tile and panel. OnValidate refills showers in the editor with every UpgradeShower found,
 * inactive ones included.
 */
using Dalsaza.Helper.Singleton;
using Dalsaza.system.Language;
using RTLTMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Dalsaza.Tool.Upgrade
{
    public class Upgrade_Panel : MonoBehaviour
    {
        [Header("-> Data")]
        public UpgradeShower[] showers;
        int length;
        [Header("-> UI")]
        public GameObject upgradePanelObj;
        public Button exit_btn;
        public Image icon_img;
        public Image iconCurrency_img;
        public Button upgrade_btn;
        public RTLTextMeshPro name_txt;
        public RTLTextMeshPro price_txt;
        public GameObject maxObject;
        [Space]
        public UpgradeItemShower_Ui shower01;
        /// <summary>
        /// Set by Show(UpgradeShower) and read by Upgrade, so a tile must have been shown before
        /// the upgrade button is used.
        /// </summary>
        UpgradeShower upgrade;
        public UpgradeItemShower_Ui shower02;
        public GameObject[] starts;

        private void OnEnable()
        {
            Init();
        }
        void OnValidate()
        {
            showers = FindObjectsOfType<UpgradeShower>(true);
        }

        public void Init()
        {
            exit_btn.onClick.RemoveAllListeners();
            exit_btn.onClick.AddListener(Hide);
            upgrade_btn.onClick.RemoveAllListeners();
            upgrade_btn.onClick.AddListener(Upgrade);
            length = showers.Length;
            for (int i = 0; i < length; i++)
            {
                showers[i].Init(this);
            }
        }
        public void Show()
        {
            gameObject.SetActive(true);
        }
        public void Hide()
        {
            gameObject.SetActive(false);
        }

        internal void Show(UpgradeShower _upgrade)
        {

            upgradePanelObj.SetActive(true);
            upgrade = _upgrade;
            icon_img.sprite = upgrade.data.nowLevel.sprite;
            name_txt.text = LanguageController.Instance.GetString(upgrade.data.Name);
            maxObject.SetActive(_upgrade.data.max);
            price_txt.text = upgrade.data.nowLevel.price.count.ToString();
            iconCurrency_img.sprite = upgrade.data.nowLevel.price.GetSprite;
            // Star i lights when i <= index: index 0 lights one star, and index 2 or more lights
            // all three; starts needs at least three entries.
            for (int i = 0; i < 3; i++)
            {
                starts[i].SetActive(i <= _upgrade.data.index);
            }

            shower01.Hide();
            shower02.Hide();
            // Only one or two values get rows; any other count leaves both rows hidden.
            switch (upgrade.data.nowLevel.values.Length)
            {
                case 1: shower01.Show(upgrade.data, 0);
                    break;
                case 2:
                    shower01.Show(upgrade.data, 0);
                    shower02.Show(upgrade.data, 1);
                    break;
            }


        }
        void Upgrade()
        {
            if (upgrade.data.max)
            {
                print("---> Maximum " + upgrade.data.name);
                return;
            }
            if (upgrade.data.LevelUp())
            {
                // The tile is redrawn first so its price and max state match the new level.
                upgrade.Init(this);
                Show(upgrade);
            }



        }
    }
}

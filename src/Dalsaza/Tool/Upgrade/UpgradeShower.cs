/*
 * One tile of the upgrade grid, shown by Init from the upgrade's saved lock flag and level. When
 * locked, only the lock object is visible and the button's listeners are left as they are. When
 * unlocked, it shows the level sprite, and either the max marker at the last level or else the
 * price. A click then hands the tile to the owning Upgrade_Panel, which draws the details.
 */
using System;
using RTLTMPro;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


namespace Dalsaza.Tool.Upgrade
{
    [Serializable]
    public class UpgradeShower : MonoBehaviour
    {
        [Header("-> Data")]
        public UpgradeData data;
        [Header("-> UI")]
        public GameObject lockobj;
        public GameObject maxobj;
        public Image icon_img;
        public Button button;
        public GameObject upgrade_OBJ;
        public Image icon_price_img;
        public RTLTextMeshPro price_txt;
        Upgrade_Panel parent;
        public void Init(Upgrade_Panel _parent)
        {
            parent = _parent;
            if (data.allowUpgrade)
            {
                lockobj.SetActive(false);
                upgrade_OBJ.SetActive(true);
                icon_img.gameObject.SetActive(true);
                icon_img.sprite = data.nowLevel.sprite;

                button.onClick.RemoveAllListeners();
                button.onClick.AddListener(Upgrade);
                if (data.max)
                {
                    maxobj.SetActive(true);
                    upgrade_OBJ.SetActive(false);
                }
                else
                {
                    maxobj.SetActive(false);
                    price_txt.text = data.nowLevel.price.count.ToString();
                    icon_price_img.sprite = data.nowLevel.price.GetSprite;
                }
            }
            else
            {
                lockobj.SetActive(true);
                maxobj.SetActive(false);
                upgrade_OBJ.SetActive(false);
                icon_img.gameObject.SetActive(false);
            }

        }

        void Upgrade()
        {
            parent.Show(this);
        }
        [ContextMenu("Unlock")]
        public void Unlock()
        {
            data.Unlock();
        }
    }
}

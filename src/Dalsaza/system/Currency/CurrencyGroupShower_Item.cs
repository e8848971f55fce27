/*
 * A single pooled entry showing an icon and a text. The text is a cash-formatted amount, a plain
 * string with no icon, or a title with a given sprite. GetState reports whether the entry is
 * shown, and Hide turns it off.
 */
using RTLTMPro;
using Dalsaza.Tool.ObjectPool;
using UnityEngine;
using UnityEngine.UI;

namespace Dalsaza.system.Currency
{
    public class CurrencyGroupShower_Item : MonoBehaviour, ObjectPoolInterface
    {


        public Image icon_img;
        public RTLTextMeshPro count_Txt;

        public void Show(CurrencyManager.CurrencyNeeded _value)
        {
            gameObject.SetActive(true);
            count_Txt.text = _value.count.FormatCash();
            icon_img.sprite = _value.GetSprite;
            icon_img.enabled = true;
        }

        public bool GetState()
        {
            return gameObject.activeSelf;
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void Show(string _var)
        {
            gameObject.SetActive(true);
            count_Txt.text = _var;
            // The icon is disabled rather than cleared, so a sprite from an earlier use stays
            // assigned but unseen.
            icon_img.enabled = false;
        }

        public void Show(string _title, Sprite _icon)
        {
            gameObject.SetActive(true);
            count_Txt.text = _title;
            icon_img.sprite = _icon;
            icon_img.enabled = true;
        }
    }
}

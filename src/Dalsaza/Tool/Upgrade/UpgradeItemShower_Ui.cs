/*
 * Fills one row with the upgrade's value at position _index: the current level's icon, name and
 * value beside the next level's value, which at the last level comes from the same level. Hide
 * just deactivates the row.
 */
using RTLTMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Dalsaza.Tool.Upgrade
{
    public class UpgradeItemShower_Ui : MonoBehaviour
    {
        [Header("-> UI")]
        public Image icon_img;
        public RTLTextMeshPro name_txt;
        public RTLTextMeshPro nowValue_txt;
        public RTLTextMeshPro upgradeValue_txt;
        public void Show(UpgradeData _data, int _index)
        {
            gameObject.SetActive(true);
            icon_img.sprite = _data.nowLevel.values[_index].icon;
            name_txt.text = _data.nowLevel.values[_index].name;
            nowValue_txt.text = _data.nowLevel.values[_index].value.ToString();
            upgradeValue_txt.text = _data.nextLevel.values[_index].value.ToString();
        }
        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}

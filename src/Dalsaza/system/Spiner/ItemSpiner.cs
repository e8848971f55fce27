/*
 * One wheel segment's display: it shows a package's reward sprite and the reward count as text.
 */
using RTLTMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Dalsaza.system.Spiner
{
    public class ItemSpiner : MonoBehaviour
    {
        #region Variables
        public Image icon_img;
        public RTLTextMeshPro txt_shower;
        #endregion
        #region Functions
        public void Show(Spiner.package _package){
           icon_img.sprite = _package.reward.GetSprite;
           txt_shower.text = _package.reward.count.ToString();
        }
        #endregion
    }
}

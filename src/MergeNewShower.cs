/*
 * Shows a popup for one character, driving the Animator's "Show" bool and filling its localized
 * name and icon; Awake starts it hidden and makes its button's only listener close it.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using Dalsaza.Helper.Singleton;
using Dalsaza.system.Language;
using RTLTMPro;

public class MergeNewShower : MonoBehaviour
{

    public Animator root;
    public RTLTextMeshPro title_txt;
    public Button Click_btn;
    public Image icon_img;

    private void Awake()
    {
        Hide();

        Click_btn.onClick.RemoveAllListeners();
        Click_btn.onClick.AddListener(Hide);
    }

    public void Show(Characater _characater)
    {
        root.SetBool("Show", true);

        title_txt.text = Singleton<LanguageController>.Instance.GetString(_characater.Name);

        icon_img.sprite = _characater.icon;
    }

    public void Hide()
    {
        root.SetBool("Show", false);
    }

}

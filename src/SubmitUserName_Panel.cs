/*
 * Collects the player's name. Show binds the submit button and clears old errors. Submit saves a
 * non-empty name through LeaderBord, rebuilds the board with it, closes the panel and advances the
 * tutorial past the Set_Name step.
 */
using Dalsaza.Helper.Singleton;
using static Dalsaza.SpecialData;
using RTLTMPro;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SubmitUserName_Panel : MonoBehaviour
{
    public RTLTextMeshPro error_txt;
    public TMP_InputField userName_If;
    public Button submit_btn;

    public LeaderBord lb;
    public void Show()
    {
        gameObject.SetActive(true);
        submit_btn.onClick.RemoveAllListeners();
        submit_btn.onClick.AddListener(Submit);

        error_txt.text = string.Empty;
    }

    public void Submit()
    {
        // Only an exactly empty string is rejected; text made only of spaces is accepted.
        if(userName_If.text == string.Empty)
        {
            error_txt.text = "نمیتونه خالی باشه";
            return;
        }

        // Setting saveUsername also updates lb.username, so the MakeLeage call that follows puts
        // the new name on the player's row.
        lb.saveUsername = userName_If.text;
        lb.MakeLeage();
        Hide();
        Singleton<TutorialManager>.Instance.Next(Tutorial.Set_Name);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}

/*
 * Shows one shared message dialog with a submit button and an optional cancel button. Awake stores
 * the instance and hides the panel.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MessageController : MonoBehaviour
{
    public static MessageController instance;
    public GameObject panel;
    public Text message_txt;
    public Button submit_btn;
    public Button cancel_btn;
    private void Awake()
    {
        instance = this;
        Hide();
    }
    public void Show(string _message, UnityAction _submitAction, bool _allowHideSubmit = true ,UnityAction _cancelAction =null)
    {
        panel.SetActive(true);
        message_txt.text = _message;
        // Old submit handlers are cleared each time, so only this call's action runs; with
        // _allowHideSubmit false, the dialog stays open after submit.
        submit_btn.onClick.RemoveAllListeners();
        if (_allowHideSubmit)
            submit_btn.onClick.AddListener(Hide);
        submit_btn.onClick.AddListener(_submitAction);
        if (_cancelAction != null)
        {
            cancel_btn.gameObject.SetActive(true);
            cancel_btn.onClick.RemoveAllListeners();
            cancel_btn.onClick.AddListener(_cancelAction);
            cancel_btn.onClick.AddListener(Hide);
        }
        else
            cancel_btn.gameObject.SetActive(false);
    }
    public void Hide()
    {
        panel.SetActive(false);
    }
}

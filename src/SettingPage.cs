/*
 * Settings screen, shown in the Setting state and hidden in MainMenu. Start registers it as
 * GameManager.setting, restores the sound choice from the PlayerPrefs key "Sound", and wires the
 * toggle and buttons. Changing the toggle saves 1 or 0 under that key and mutes or unmutes the
 * master mixer through SoundController. The two contact buttons open the URLs held in the eitaa
 * and telegram fields.
 */
using Dalsaza.Client.Sound;
using Dalsaza.Helper.Singleton;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SettingPage : StateBase
{
    public GameObject root;
    public Toggle sound_toggle;
    public Button back_btn;

    [Header("-> Contact Us")]
    public string eitaa;
    public string telegram;
    public Button tel_btn, eitaa_btn;

    public void Start()
    {
        GameManager.setting = this;
        Hide();
        // A missing key reads as 1, so sound starts on. isOn is set before the listener is added,
        // so loading it here neither calls SetSound nor writes PlayerPrefs.
        sound_toggle.isOn = PlayerPrefs.GetInt("Sound", 1)  == 1;
        sound_toggle.onValueChanged.AddListener(SetSound);
        // Applies the saved choice to the mixer once at startup, since no toggle event fires for
        // it.
        if(sound_toggle.isOn)
        {
            SoundController.Instance.UnMuteMasterMixer();
        }
        else{
            SoundController.Instance.MuteMasterMixer();
        }


        eitaa_btn.onClick.RemoveAllListeners();
        eitaa_btn.onClick.AddListener(OpenEitaa);
        tel_btn.onClick.RemoveAllListeners();
        tel_btn.onClick.AddListener(OpenTelegram);
        back_btn.onClick.RemoveAllListeners();
        back_btn.onClick.AddListener(MainMenu);
    }
    public void MainMenu()
    {
        Hide();
    }

    public void OpenEitaa()
    {
        Application.OpenURL(eitaa);
    }

    public void OpenTelegram()
    {
        Application.OpenURL(telegram);
    }

    public override void UpdateAction(GameManager.State _state)
    {
        base.UpdateAction(_state);
        switch (_state)
        {
            case GameManager.State.Setting:
                Show();
                break;
            case GameManager.State.MainMenu:
                Hide();
                break;
            default:
                break;
        }
    }

    public void SetSound(bool _state)
    {
        // Reads the toggle instead of _state; both hold the new value when onValueChanged raises
        // this method.
        if(sound_toggle.isOn)
        {
            PlayerPrefs.SetInt("Sound", 1);
            SoundController.Instance.UnMuteMasterMixer();
        }else{
            SoundController.Instance.MuteMasterMixer();
            PlayerPrefs.SetInt("Sound", 0);
        }
    }
    public void Show()
    {
        root.SetActive(true);
    }

    public void Hide()
    {
        root.SetActive(false);
    }
}

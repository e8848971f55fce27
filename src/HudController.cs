/*
 * Runs the in-game HUD. State changes show it only in GamePlay. InitShower takes a pooled card for
 * each unlocked soldier and routes every card's click to one select callback, and UpdateShowers
 * refreshes each active card's affordability. The pause panel's buttons call into
 * GameManager.level, and the remaining Show methods push energy, enemy count and money into their
 * widgets. While showMax is set, LateUpdate scrolls the speed image's texture each frame.
 */
using System.Collections.Generic;
using BreakInfinity;
using Dalsaza.Tool.ObjectPool;
using RTLTMPro;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class HudController : StateBase
{
    public GameObject root;
    public Button pause_btn, continue_btn, mainMenu_btn;
    public GameObject pausePanel;
    public ObjectPool<CardSelectShower> poolShowers;
    public List<CardSelectShower> showers = new List<CardSelectShower>();
    public UnityAction<int> select;

    [Header("-> hp")]
    public ProgresBar playerEnergy;
    bool showMax = true;
    public Rect rect;
    public RawImage speedMax_img;

    public RTLTextMeshPro countEnemy_txt;

    public RTLTextMeshPro money_txt;

    public override void UpdateAction(GameManager.State _state)
    {
        base.UpdateAction(_state);
        // States not listed here, including the default case, leave the HUD's visibility as it is.
        switch (_state)
        {
            case GameManager.State.MainMenu:
                Hide();
                break;
            case GameManager.State.Card:
                Hide();
                break;
            case GameManager.State.Upgrade:
                Hide();
                break;
            case GameManager.State.Shop:
                Hide();
                break;
            case GameManager.State.GamePlay:
                Show();

                break;
            default:
                break;
        }
    }
    public void Init()
    {
        poolShowers.Init();

        pausePanel.SetActive(false);
        // Listeners are cleared before being added, so repeated Init calls leave exactly one
        // handler per button.
        pause_btn.onClick.RemoveAllListeners();
        pause_btn.onClick.AddListener(Pause);
        continue_btn.onClick.RemoveAllListeners();
        continue_btn.onClick.AddListener(Continue);
        mainMenu_btn.onClick.RemoveAllListeners();
        mainMenu_btn.onClick.AddListener(MainMenu);

    }
    public void InitShower(StageData.Soldier[] _soldiers, UnityAction<int> _select)
    {
        // Returns earlier cards to the pool before building the new set, so calling this again
        // replaces the cards rather than adding to them.
        poolShowers.HideAll();
        showers.Clear();
        select = _select;

        // index counts cards, while i is the soldier's position in _soldiers. Each card keeps i:
        // with soldiers [unlocked, locked, unlocked], showers[0] and showers[1] report 0 and 2.
        int index = 0;
        for (int i = 0, n = _soldiers.Length; i < n; i++)
        {
            if (_soldiers[i].unlock)
            {
                showers.Add(poolShowers.EmptyObject);

                showers[index].Init(i, _soldiers[i], Select);
                index++;
            }
        }
    }

    public void LateUpdate()
    {
        if (showMax)
        {
            // Adds rect to the uvRect once per frame, so the speed depends on frame rate: with
            // rect.x at 0.01 and 60 frames a second, the texture moves 0.6 each second.
            speedMax_img.uvRect = new Rect(speedMax_img.uvRect.x + rect.x, speedMax_img.uvRect.y + rect.y, speedMax_img.uvRect.width + rect.width, speedMax_img.uvRect.height + rect.height);
        }
    }

    public void UpdateShowers()
    {
        // Walks every pool item, not just those in showers, and skips the inactive ones.
        for (int i = 0, n = poolShowers.lengthItems; i < n; i++)
        {
            if (poolShowers.Items[i].GetState())
            {
                poolShowers.Items[i].UpdateShower();
            }
        }
    }

    internal void Show()
    {
        root.SetActive(true);
        // Entering gameplay turns the speed effect off until ShowSpeedMax is called.
        speedMax_img.enabled = false;
        showMax = false;
    }

    internal void Hide()
    {
        root.SetActive(false);
    }
    public void Select(int _index)
    {
        select(_index);
    }

    public void Pause()
    {
        GameManager.level.Pause();
        pausePanel.SetActive(true);
    }

    public void Continue()
    {
        GameManager.level.Continue();
        pausePanel.SetActive(false);
    }

    public void MainMenu()
    {
        // Leaving from the pause panel ends the level through Lose(false).
        GameManager.level.Lose(false);
        pausePanel.SetActive(false);
    }

    public void ShowPlayerEnergy(float _value, int __number)
    {
        playerEnergy.ShowJustValue(_value, __number);
    }

    public void ShowSpeedMax()
    {
        speedMax_img.enabled = true;
        showMax = true;
    }

    public void ShowCountEnemy(int _value)
    {
        // "N0" adds group separators and drops decimals; for example, 12345 shows as 12,345 under
        // a culture that uses commas.
        countEnemy_txt.text = _value.ToString("N0");
    }

    public void ShowMoney(BigDouble _value)
    {
        money_txt.text = _value.FormatCash();
    }
}

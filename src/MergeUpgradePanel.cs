/*
 * Panel listing upgrades. Each show reinitialises every UpgradeSingle. The panel is shown in the
 * Upgrade state. Closing it, or entering one of the other listed states, hides it and runs
 * ChekLevelUp.
 */
using Dalsaza.Tool.Upgrade;
using UnityEngine;
using UnityEngine.UI;

public class MergeUpgradePanel : StateBase
{
    public GameObject root;
    public UpgradeSingle[] upgrades;
    public Button close_btn;

    public void Show()
    {
        root.SetActive(true);
        close_btn.onClick.RemoveAllListeners();
        // The handler is rebuilt on each Show so only one close action is attached.
        close_btn.onClick.AddListener(() => {
            GameManager.mergeManager.ChekLevelUp();
            Hide();
        });
        for (int i = 0; i < upgrades.Length; i++)
        {
            upgrades[i].Init();
        }
    }
    public void Hide()
    {
        root.SetActive(false);
    }

    public override void UpdateAction(GameManager.State _state)
    {
        base.UpdateAction(_state);

        switch (_state)
        {
            case GameManager.State.Upgrade:
                Show();
                break;
            case GameManager.State.MainMenu:
            case GameManager.State.Card:
            case GameManager.State.Shop:
            case GameManager.State.GamePlay:
            case GameManager.State.Game_Merge:
            case GameManager.State.LeaderBord:
                // States not in either list leave the panel untouched.
                Hide();
                GameManager.mergeManager.ChekLevelUp();
                break;
        }
    }
}

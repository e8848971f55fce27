/*
 * Drives one pooled soldier card in the gameplay HUD. Init fills the card from a StageData.Soldier
 * and stores its index and click callback. UpdateShower enables the card only while the level's
 * friend power covers the soldier's cost. A click reports the stored index through the callback,
 * and GetState and Hide let the object pool tell active cards from free ones.
 */
using CandyCoded.HapticFeedback;
using Dalsaza.system.Currency;
using Dalsaza.Tool.ObjectPool;
using RTLTMPro;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CardSelectShower : MonoBehaviour, ObjectPoolInterface
{
    public StageData.Soldier soldier;
    public int index;
    public Image icon_img;
    public Button btn;
    public RTLTextMeshPro power_txt;
    public Color idleColor;
    public Color selectedColor;

    UnityAction<int> select;

    void Awake()
    {
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(Select);
    }
    public void Init(int _index, StageData.Soldier _soldier, UnityAction<int> _select)
    {
        soldier = _soldier;
        // Copies the cost onto the prefab as a whole number, so a fractional cost is truncated
        // there; for example, 12.7 becomes 12.
        soldier.prefab.powerNeeded = (int)soldier.powerNeeded;
        btn.interactable = soldier.unlock;
        gameObject.SetActive(true);
        print("__________>" + soldier.powerNeeded);
        power_txt.text = soldier.powerNeeded.ToString();

        index = _index;
        icon_img.sprite = soldier.prefab.icon;
        select = _select;
    }
    public void UpdateShower()
    {
        // Whether the card can be clicked is decided by power at this point, replacing the
        // unlock-based value that Init set.
        btn.interactable = GameManager.level.friend.nowPower >= (int)soldier.powerNeeded;
        if(btn.interactable)
        {
            btn.animator.Play("Normal");
        }
    }
    public void Select()
    {
        // Forwards the stored index, then advances the tutorial; that call only moves on when the
        // tutorial is currently at the Make_First_Soldier step.
        select(index);
        TutorialManager.Instance.Next(Dalsaza.SpecialData.Tutorial.Make_First_Soldier);
    }

    public bool GetState()
    {
        return gameObject.activeSelf;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}

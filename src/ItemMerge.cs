/*
 * Ties one merge-board soldier to a spawned character and handles its drag and merge input. Born
 * instantiates the character from soldier data and nests this item under it, so the item follows
 * the character. While the item is selected, LateUpdate drags the character with the mouse.
 * Releasing the mouse over an item of the same type levels up the dragged one and removes the
 * other. Hide reverses Born. It unregisters the item, takes it out of the manager's friend or
 * enemy list and destroys the character. The static MergeManager.selected is shared by all items
 * to track the one being dragged.
 */
using static Dalsaza.SpecialData.Language;
using Dalsaza.Tool.ObjectPool;
using TMPro;
using UnityEngine;
using Dalsaza.Helper.Singleton;
using static Dalsaza.SpecialData;
using UnityEngine.Rendering;
using BreakInfinity;

public class ItemMerge : MonoBehaviour, ObjectPoolInterface, MergeManager.Clickable
{
    public bool isEnemy;
    public bool Select;
    public Characater characater;
    public CircleCollider2D box;

    public SortingGroup sortingGroup;

    public int value = 1;
    public GameObject selectObj;

    /// <summary>
    /// Scratch world position reused each frame while dragging.
    /// </summary>
    Vector2 pos;

    private void Awake()
    {
        box = GetComponent<CircleCollider2D>();
    }
    /// <summary>
    /// Only the selected item follows the pointer, clamped to the player's allowed board rectangle
    /// so a drag cannot leave it.
    /// </summary>
    public void LateUpdate()
    {
        if (Select)
        {
            pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            pos.x = Mathf.Clamp(pos.x, GameManager.mergeManager.limitXPlayer.x, GameManager.mergeManager.limitXPlayer.y);
            pos.y = Mathf.Clamp(pos.y, GameManager.mergeManager.limitYPlayer.x, GameManager.mergeManager.limitYPlayer.y);
            characater.transform.position = pos;
        }
    }
    public void FixedUpdate()
    {
        // Lower objects draw in front: y = 1.5 gives order -150 and y = -2 gives 200, so the lower
        // one covers the higher one.
        sortingGroup.sortingOrder = (int)(transform.position.y * -100);
    }
    #region Function
    /// <summary>
    /// Reinitialises a pooled item as a new soldier at _Place. For enemies, hp and damage scale by
    /// the manager's level multipliers; for friends they scale by CardController's values.
    /// </summary>
    public void Born(Vector2 _Place, MergeSoldierData _data, bool _isenemy)
    {
        box = GetComponent<CircleCollider2D>();
        Select = false;
        gameObject.SetActive(true);
        characater = Instantiate(_data.character);
        characater.gameObject.SetActive(true);
        characater.transform.parent = GameManager.mergeManager.root.transform;
        // The item becomes a child of the character at zero local offset, so it moves with the
        // character and dragging the character moves the collider too.
        transform.parent = characater.transform;
        transform.localPosition = Vector3.zero;
        characater.transform.position = _Place;
        characater.isEnemy = _isenemy;
        sortingGroup = characater.GetComponent<SortingGroup>();
        if (_isenemy)
        {
            characater.hp = _data.hp * GameManager.mergeManager.level.hp;
            characater.gun.damage = _data.damage * GameManager.mergeManager.level.damage;
        }
        else
        {
            characater.hp = _data.hp * CardController.hp;
            characater.gun.damage = _data.damage*CardController.damage;
        }
        // The second point is one unit ahead of _Place, to the left for enemies and to the right
        // for friends.
        characater.Born(_isenemy, true, _Place, _Place + (_isenemy ? Vector2.left : Vector2.right));
        characater.ResetHp();
        characater.gun.fireRate = 1;
        // A range of exactly 1 is widened to 1.3; other ranges are kept.
        if (characater.gun.range == 1)
            characater.gun.range = 1.3f;

        isEnemy = _isenemy;
        if (!isEnemy)
        {
            GameManager.mergeManager.AddClickable(this);
            // The "Showe_" key plus the soldier's enum number is stored as 1 after the first
            // display, so each friendly type is announced only once.
            if( Data.instance.GetInt("Showe_"+ ((int)characater.Name).ToString(),0)== 0)
            {
                GameManager.mergeManager.soldierNewShower.Show(characater);
                Data.instance.SetInt("Showe_" + ((int)characater.Name).ToString(), 1);
            }
        }
        
        this.enabled = true;
        box.enabled = true;
        selectObj.SetActive(false);
    }
    public bool GetState()
    {
        return gameObject.activeSelf;
    }
    public void SetSelect(ItemMerge _item)
    {
        if (isEnemy)
            return;
        if (_item == null)
        {
            selectObj.SetActive(false);
            return;
        }
        // Highlights items of the dragged item's type, the ones it merges with.
        if (_item.characater.Name == this.characater.Name)
            selectObj.SetActive(true);
        else
            selectObj.SetActive(false);
    }
    public void ClearSelect()
    {
        selectObj.SetActive(false);
    }
    public void Hide()
    {
        gameObject.SetActive(false);
        if (!isEnemy)
        {
            GameManager.mergeManager.RemoveClickable(this);
        }
        // The item is a child of the character, so it is moved back under root before the
        // character is destroyed; otherwise it would be destroyed along with it.
        this.transform.parent = GameManager.mergeManager.root.transform;
        if (characater != null)
        {
            if (isEnemy)
                GameManager.mergeManager.enemy.Remove(characater);
            else
                GameManager.mergeManager.friend.Remove(characater);
            GameObject.Destroy(characater.gameObject);
            characater = null;
        }
    }
    /// <summary>
    /// Returns false when NextLevel gives null, meaning the type has no higher level. Otherwise the
    /// item is replaced in place by the next level's soldier and a save is flagged.
    /// </summary>
    public bool LevelUp()
    {
        Soldiers _type = characater.Name;
        MergeSoldierData _next = GameManager.mergeManager.NextLevel(_type);
        PlayerPrefs.SetInt("Merge", 1);
        if (_next != null)
        {
            // Hide reparents with the world position kept, so transform.position below is still
            // where the old character stood.
            Hide();
            Born(transform.position, GameManager.mergeManager.NextLevel(_type), false);
            MergeManager.isSave = true;
            GameManager.effect.Show(Particle.Soldier_death, transform.position);
            return true;
        }
        return false;
    }
    #endregion

    #region clickable
    public bool ClickableChekClick(Vector2 _pos)
    {
        // Inactive pooled items are never hit.
        if (!this.gameObject.activeSelf)
            return false;
        return box.OverlapPoint(_pos);
    }
    public void ClickableOnMouseDown(Vector2 _pos)
    {
        // Only the first pressed item becomes the dragged one; presses on other items are ignored
        // while a selection exists.
        if (MergeManager.selected == null)
        {
            MergeManager.selected = this;
            Select = true;
            GameManager.mergeManager.ShowSelect(this);
        }
    }
    /// <summary>
    /// This runs on the item under the release point. If it is the dragged item, the move is saved.
    /// If another item of the same soldier type was dragged here, that item levels up and this one
    /// is hidden. Different types do nothing.
    /// </summary>
    public void ClickableOnMouseUp(Vector2 _pos)
    {
        if (MergeManager.selected == this)
        {
            Select = false;
            GameManager.mergeManager.Save();
        }
        else if (MergeManager.selected == null)
        {
            Select = false;
            MergeManager.selected = null;
        }
        else if(MergeManager.selected != null)
        {
            if (MergeManager.selected.characater.Name ==characater.Name)
            {
                if(MergeManager.selected.LevelUp())
                {
                    Hide();
                    Singleton<TutorialManager>.Instance.Next(Tutorial.Tou__Merge);
                }
            }
        }
        Select = false;
    }
    public void ClickableOnMouse(Vector2 _pos)
    {

    }

    internal void CancelSellect()
    {
        Select = false;
    }
    #endregion
}

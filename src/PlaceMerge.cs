/*
 * A board slot that records which merge item occupies it. SetItem and ClearItem keep fill and item
 * in step. Pooling uses Born and Hide, and the slot takes part in MergeManager's click handling.
 */
using UnityEngine;
using Dalsaza.Tool.ObjectPool;

public class PlaceMerge : MonoBehaviour, ObjectPoolInterface, MergeManager.Clickable
{
    public BoxCollider2D box;
    public bool fill;
    public ItemMerge item;

    public void Awake()
    {
        box = GetComponent<BoxCollider2D>();
    }

    #region Function
    public void Born(Vector2 _pos)
    {
        transform.position = _pos;
        this.gameObject.SetActive(true);
    }

    public void Swap(ItemMerge _item)
    {
    }
    public void Merge(ItemMerge _item)
    {
    }
    public bool GetState()
    {
        return gameObject.activeSelf;
    }
    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// fill is true exactly while item is set through these two methods.
    /// </summary>
    internal void SetItem(ItemMerge _item)
    {
        fill = true;
        item = _item;
    }
    internal void ClearItem()
    {
        item = null;
        fill = false;
    }
    #endregion

    #region clickable
    public bool ClickableChekClick(Vector2 _pos)
    {
        // Tests only the collider overlap, whatever the slot's active state.
        return box.OverlapPoint(_pos);
    }

    public void ClickableOnMouseDown(Vector2 _pos)
    {
    }

    public void ClickableOnMouseUp(Vector2 _pos)
    {
    }
    public void ClickableOnMouse(Vector2 _pos)
    {

    }
    #endregion
}

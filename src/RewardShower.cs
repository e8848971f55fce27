/*
 * Spawns pooled reward icons that fly from a start point through a randomly chosen pivot to a
 * target, then run an optional callback. Awake prepares the pool and each item before any Show
 * call.
 */
using UnityEngine;
using Dalsaza.Tool.ObjectPool;
using Dalsaza.system.Currency;

public class RewardShower : MonoBehaviour
{
    public ObjectPool<RewardShowerItem> pool;
    public Vector2 pivot_01;
    public Vector2 pivot_02;

    /// <summary>
    /// Context-menu helper that launches five icons from the screen centre to the top-right corner
    /// using testValue's sprite.
    /// </summary>
    [ContextMenu("-> Test")]
    public void Test()
    {
        for (int i = 0; i < 5; i++)
        {
            Show(testValue.GetSprite, Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f)), Camera.main.ViewportToWorldPoint(new Vector3(1f, 1f)), null);
        }
    }

    public void Awake()
    {
        pool.Init();
        pool.HideAll();
        for (int i = 0, len = pool.lengthItems; i < len; i++)
        {
            pool.Items[i].Init();
        }
    }
    public CurrencyManager.CurrencyNeeded testValue;
    public void Show(Sprite _sprite, Vector2 _startPos, Vector2 _target, UnityEngine.Events.UnityAction _endAction)
    {
        Vector2 pivot = _startPos;
        // Picks pivot_01 or pivot_02 with equal odds: the integer range yields 0 to 99, and values
        // below 50 choose the first.
        if (Random.RandomRange(0, 100) < 50)
        {
            pivot = _startPos + pivot_01;
        }
        else
        {
            pivot = _startPos + pivot_02;
        }
        pool.EmptyObject.Show(_sprite, _startPos, pivot, _target, _endAction);
    }
}

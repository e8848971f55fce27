using Dalsaza.Tool.ObjectPool;
using UnityEngine;

/// <summary>
/// Plain pooled object (the battle's stains): busy while active, placed and shown by Show.
/// </summary>
public class GameObjectPoolDefault : MonoBehaviour, ObjectPoolInterface
{
    public bool GetState()
    {
        return gameObject.activeSelf;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Show(Vector2 _pos)
    {
        transform.position = _pos;
        gameObject.SetActive(true);
    }
}

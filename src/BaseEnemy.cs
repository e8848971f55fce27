/*
 * A pooled enemy that moves every LateUpdate and then counts its lifetime. It hides itself after
 * timeAlive seconds or once its hp drops to zero. Born resets hp and the timer before reuse, and
 * subclasses supply placement and motion.
 */
using UnityEngine;
using Dalsaza.Tool.ObjectPool;

public class BaseEnemy : MonoBehaviour, ObjectPoolInterface
{
    public int hp = 100;
    public float speed = 10;

    public float timeAlive = 4f;
    float cashAlive;
    public void LateUpdate()
    {
        Move();
        ChekAlive();
    }

    public bool GetState()
    {
        return gameObject.activeSelf;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
     
    public virtual void Born(Vector2 _pos, Vector3 _dir)
    {
        hp = 100;
        cashAlive = 0;
    }
    public virtual void Move()
    {

    }
    /// <summary>
    /// The timer grows by deltaTime each frame until it reaches timeAlive, then the enemy hides and
    /// the timer restarts at zero.
    /// </summary>
    public void ChekAlive()
    {
        if (cashAlive >= timeAlive)
        {
            Hide();
            cashAlive = 0;

        }
        else
            cashAlive += Time.deltaTime;
         
    }
    public void Damage(int _hp)
    {
        hp -= _hp;
        if (hp <= 0)
            Hide();
    }
}

/*
 * Base pooled projectile. Born overloads reset its state, subclasses override Move to travel, and
 * LateUpdate counts its lifetime whenever Move reports it is no longer active. The base overloads
 * only store the flags and damage and reset the timer, leaving positioning to overrides such as
 * ArrowBullet.Born.
 */
using Dalsaza.Tool.ObjectPool;
using UnityEngine;

public class Bulllet : MonoBehaviour, ObjectPoolInterface
{
    public float speed=10f;
    public bool active;
    public bool isEnemy;
    public bool isMerge;
    public BreakInfinity.BigDouble damage;
    public float timeAlive=4f;


    [Header("-> arrow")]
    public bool activeArrow;
    public Transform arrow;
    public Vector2 cashPos;

    float cashAlive;


    public void LateUpdate()
    {
        // While Move returns true, the lifetime does not advance; the base Move always returns
        // false.
        if (!Move())
        {
            ChekAlive();
        }
    }
    public bool GetState()
    {
        // Reports whether the object is in use through its active state.
        return gameObject.activeSelf;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public virtual void Born(bool _isEnemy, BreakInfinity.BigDouble _damage, Vector2 _pos, Vector3 _dir)
    {
        isEnemy = _isEnemy;
        damage = _damage;
        active = true;

        Born();
    }
    public virtual void Born(bool _isEnemy, bool _isMerge, BreakInfinity.BigDouble _damage, Vector2 _pos, Hp _dir)
    {
        isEnemy = _isEnemy;
        damage = _damage;
        active = true;
        isMerge = _isMerge;

        Born();
    }

    public virtual void Born(bool _isEnemy, BreakInfinity.BigDouble _damage, Vector3 _pos)
    {
        isEnemy = _isEnemy;
        damage = _damage;
        active = true;

        Born();
    }

    public virtual void Born(bool _isEnemy, BreakInfinity.BigDouble _damage, Vector2 _pos)
    {
        isEnemy = _isEnemy;
        damage = _damage;
        active = true;

        Born();
    }

    public virtual void BornToTarget(Vector2 _pos, Vector2 _target)
    {
        active = true;
        Born();
    }



    void Born()
    {
        cashAlive = 0;
    }


    public virtual bool Move()
    {
        if (activeArrow)
        {
            // Points the arrow along its travel since the previous frame, with cashPos holding the
            // last position.
            arrow.eulerAngles = new Vector3(0, 0, FindDegree(cashPos, arrow.transform.position));
            cashPos = arrow.transform.position;
        }


        return false;
    }

    public void ChekAlive()
    {
        // The hide happens on the first frame the accumulated time reaches timeAlive, and the
        // timer is reset for reuse.
        if(cashAlive >= timeAlive)
        {
            Hide();
            cashAlive = 0;
        }
        else
        {
            cashAlive += Time.deltaTime;
        }
    }


    private float FindDegree(Vector2 _start,Vector2 _target)
    {
        // Angle in degrees of the vector from start to target; from (0,0) to (1,1) it is 45.
        return Mathf.Atan2(_target.y - _start.y, _target.x - _start.x) * 180f / Mathf.PI;
    }
}

/*
 * Handles targeting, cooldown and damage for one unit or turret. A two-state machine alternates
 * between Reloading, where cash counts down by the fixed timestep, and Fire, where an attack is
 * allowed only if the current target is alive, active and in range. The owner drives it:
 * UpdateState or UpdateReloading tick the cooldown, AllowMove reports a lost target, Fire starts
 * the attack animation, and SubmitDamage applies the hit. FireBase ticks and hits in one call at a
 * given point. Targets come from the merge manager in merge mode and from the level's friend and
 * enemy lists otherwise.
 */
using Dalsaza.Client.Sound;
using Dalsaza.Helper.Singleton;
using static Dalsaza.SpecialData;
using Dalsaza.Tool.ObjectPool;
using System.Collections.Generic;
using UnityEngine;

public class Gun : MonoBehaviour
{
    [Header("-> Property")]
    public Transform root;
    [Header("-> Property")]
    public Transform posShoot;
    public Animator ani;
    /// <summary>
    /// Pool of projectiles for ranged guns; Init only prepares it when melle is false.
    /// </summary>
    public ObjectPool<Bulllet> bullet;

    /// <summary>
    /// When true, root is turned toward the target before each hit.
    /// </summary>
    public bool rotion = true;
    public string targetTag = "Enemy";

    public bool melle;
    public bool area;
    public bool isEnemy;

    public bool forceTarget;
    public bool isMerge;

    /// <summary>
    /// Cooldown in seconds after each shot; for example, 3 at a 0.02 fixed step lasts about 150
    /// physics steps.
    /// </summary>
    public float fireRate = 3;
    public float range = 5;
    public BreakInfinity.BigDouble damage = 10;
    /// <summary>
    /// Number of bullets each ranged hit spawns.
    /// </summary>
    public BreakInfinity.BigDouble countShoot = 1;
    public State state;
    public Vector2 rangeError;
    private List<Hp> targets = new List<Hp>();
    public Dalsaza.SpecialData.Sound.Sfx damage_sfx;
    public Hp target;
    /// <summary>
    /// Remaining cooldown; the gun becomes ready once this drops below zero.
    /// </summary>
    private float cash;

    public enum State
    {
        Reloading,
        Fire,
    }
    /// <summary>
    /// Starts in Reloading and does not reset cash, so the next countdown tick decides when the gun
    /// is ready.
    /// </summary>
    public void Init(bool _isEnemy)
    {
        isEnemy = _isEnemy;
        state = State.Reloading;
        if (!melle)
        {
            bullet.Init();
        }
    }
    /// <summary>
    /// Returns true while reloading, and in the ready state only if the target is valid.
    /// </summary>
    public bool UpdateState()
    {
        switch (state)
        {
            case State.Reloading:
                cash -= Time.fixedDeltaTime;
                if (cash < 0)
                {
                    state = State.Fire;
                }
                return true;
            case State.Fire:
                return AllowFire();
        }
        return false;
    }
    /// <summary>
    /// True only when the gun is ready but its target no longer passes the life and range check for
    /// the current mode.
    /// </summary>
    public bool AllowMove()
    {
        if (state == State.Fire)
        {
            if (isMerge)
            {
                if (!ChekTargetMerge)
                {
                    return true;
                }
            }
            else
            {
                if (!ChekTarget)
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Starts an attack by playing the Damage animation, starting the cooldown and retargeting. No
    /// damage is dealt here; SubmitDamage applies it after checking the new target.
    /// </summary>
    public bool Fire()
    {
        if (AllowFire())
        {
            ani.Play("Damage");
            state = State.Reloading;
            cash = fireRate;
            FindTarget();
            return true;
        }
        return false;
    }
    /// <summary>
    /// Cooldown tick without the Fire-state logic, used while the owner is moving.
    /// </summary>
    internal void UpdateReloading()
    {
        cash -= Time.fixedDeltaTime;
        if (cash < 0)
        {
            state = State.Fire;
        }
    }

    /// <summary>
    /// Self-contained attack toward a fixed aim point. It ticks the cooldown while reloading; when
    /// ready with a valid target it turns toward _target and deals damage at once, with no
    /// animation. Returns false only when ready but the target check fails.
    /// </summary>
    internal bool FireBase(Vector3 _target)
    {
        switch (state)
        {
            case State.Reloading:
                cash -= Time.fixedDeltaTime;
                if (cash < 0)
                {
                    state = State.Fire;
                }
                return true;
            case State.Fire:
                if (AllowFire())
                {
                    state = State.Reloading;
                    cash = fireRate;
                    if (rotion)
                    {
                        // FindDegree here measures the vector from _target to root. A target
                        // straight to the right gives atan2(0,-1) = 180, so root ends at 270
                        // degrees.
                        root.eulerAngles = new Vector3(0, 0, 90 + FindDegree(_target, root.position));
                    }
                    if (melle)
                    {
                        MelleDamage();
                    }
                    else
                    {
                        RangeDamage();
                    }
                    return true;
                }
                break;
        }
        return false;
    }

    public void SubmitDamage()
    {
        // The target may have died or left range since Fire; the hit is then dropped without sound
        // or damage.
        if (!(isMerge ? ChekTargetMerge : ChekTarget))
        {
            return;
        }
        Singleton<SoundController>.Instance.Play((int)damage_sfx);
        if (rotion)
        {
            root.eulerAngles = new Vector3(0, 0, 90 + FindDegree(target.transform.position, root.position));
        }
        if (melle)
        {
            MelleDamage();
        }
        else
        {
            RangeDamage();
        }
    }
    private void MelleDamage()
    {
        if (area)
        {
            // Area melee searches the other side's list, facing the direction from GetArrow; the
            // buffer is cleared afterwards so hits aren't counted twice.
            targets.AddRange((isEnemy ? (SpawnCharacter)GameManager.level.friend : GameManager.level.enemy).FindNearTargetsFront(transform.position, range, GetArrow()));
            for (int i = 0, len = targets.Count; i < len; i++)
            {
                targets[i].Damage(damage, isEnemy, isMerge);
            }
            targets.Clear();
        }
        else
        {
            target.Damage(damage, isEnemy, isMerge);
        }
    }
    /// <summary>
    /// Spawns countShoot bullets at posShoot, each carrying the full damage and side flags; a
    /// countShoot of 3 fires three.
    /// </summary>
    private void RangeDamage()
    {
        for (int i = 0; i < countShoot; i++)
        {
            if (forceTarget)
            {
                bullet.EmptyObject.Born(isEnemy, isMerge, damage, posShoot.position, target);
            }
            else
            {
                bullet.EmptyObject.Born(isEnemy, isMerge, damage, posShoot.position, target);
            }
        }
    }

    /// <summary>
    /// Facing right when the world x-scale is positive, which follows the owner's localScale flip.
    /// </summary>
    public bool GetArrow()
    {
        return transform.lossyScale.x > 0;
    }

    /// <summary>
    /// Angle in degrees of the vector from _start to _target, between -180 and 180.
    /// </summary>
    private float FindDegree(Vector2 _start, Vector2 _target)
    {
        return Mathf.Atan2(_target.y - _start.y, _target.x - _start.x) * 180 / Mathf.PI;
    }



    /// <summary>
    /// Merge mode asks the merge manager for the nearest soldier of the other side; level mode asks
    /// the opposing level list. Either can replace a still-valid target with a closer one.
    /// </summary>
    public void FindTarget()
    {
        if (isMerge)
        {
            if (isEnemy)
            {
                target = GameManager.mergeManager.FindNearPlayerSoldier(transform.position);
            }
            else
            {
                target = GameManager.mergeManager.FindNearEnemySoldier(transform.position);
            }
        }
        else
        {
            if (isEnemy)
            {
                target = GameManager.level.friend.FindNearTarget(transform.position);
            }
            else
            {
                target = GameManager.level.enemy.FindNearTarget(transform.position);
            }
        }
    }

    /// <summary>
    /// Requires the ready state plus a valid target under the current mode's range rule.
    /// </summary>
    private bool AllowFire()
    {
        if (state == State.Fire)
        {
            if (isMerge)
            {
                if (ChekTargetMerge)
                {
                    return true;
                }
            }
            else
            {
                if (ChekTarget)
                {
                    return true;
                }
            }
        }
        return false;
    }
    private bool ChekTarget
    {
        get
        {
            // Only horizontal distance matters here, so a target far above or below but close in x
            // is still in range; merge mode uses true 2D distance (ChekTargetMerge).
            return target != null && target.nowHp > 0 && target.GetState() && System.MathF.Abs(target.transform.position.x - transform.position.x) < range;
        }
    }
    private bool ChekTargetMerge
    {
        get
        {
            // Uses full 2D distance: a target 3 right and 4 up is 5 away and misses a range of 5,
            // because the comparison is strict.
            return target != null && target.nowHp > 0 && target.GetState() && Vector2.Distance(target.transform.position, transform.position) < range;
        }
    }
}

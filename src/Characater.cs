/*
 * Drives one soldier unit, friend or enemy, on top of the Hp health logic. Born sets up a pooled
 * instance with its side, layer, tint, tag, stats and first target, and registers merge-mode units
 * with the merge manager. Each physics step, UpdateState runs a two-state loop. In Move the unit
 * walks toward its gun's target, sidestepping allies that block the way, and switches to Fire once
 * in range. In Fire it stands still while the Gun cools down and checks the target, and goes back
 * to Move when the target is lost. Hits are resolved later through UpdataDamage, which leads to
 * Hit or Dead.
 */
using static Dalsaza.SpecialData;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class Characater : Hp
{
    public SortingGroup sorting;
    /// <summary>
    /// Key passed to StageData.GetSoldier in Born to look up this unit's hp, damage, and its kill
    /// reward or power cost.
    /// </summary>
    public WaveEnemy.Type type;
    public Sprite icon;
    /// <summary>
    /// Side flag. Born overwrites it and copies it to the gun, and it selects layers, colours,
    /// tags, probe offsets and which lists the unit joins.
    /// </summary>
    public bool isEnemy;
    public bool merge;
    /// <summary>
    /// Overwritten from stage data in Born, for friendly non-merge units only.
    /// </summary>
    public int powerNeeded = 10;
    /// <summary>
    /// UpdateState handles only Fire and Move; a unit left in Rotating or Reloading just keeps its
    /// sorting order updated.
    /// </summary>
    public State state;

    public Transform root;
    public Rigidbody2D rigi;

    public Animator ani;

    /// <summary>
    /// Stored by Born from its _target argument; movement itself steers toward gun.target instead.
    /// </summary>
    public Vector2 targetMove;

    [Header("-> Gun")]
    public Gun gun;

    [Header("-> Move")]
    public float speed = 2;

    [Header("-> Color")]
    public SpriteRenderer body;
    public Color friendClr;
    public Color enemyClr;
    /// <summary>
    /// Delegates to the gun, so aiming, range checks and movement all share one target reference.
    /// </summary>
    public Hp target
    {
        get
        {
            return gun.target;
        }
    }
    public Dalsaza.SpecialData.Particle effectDeath;
    private float cash;
    [Header("-> Data")]
    public BreakInfinity.BigDouble killCoin = 5;
    public Dalsaza.SpecialData.Language.Soldiers Name;

    public enum State
    {
        Rotating,
        Reloading,
        Fire,
        Move,
    }
    private void Awake()
    {
        // The gun needs to know its side first; Init also prepares the bullet pool for ranged
        // guns.
        gun.Init(isEnemy);
    }
    private void FixedUpdate()
    {
        // Runs on the fixed step, matching Gun's countdown by Time.fixedDeltaTime.
        UpdateState();
    }
    internal void ReStart()
    {
        // Deactivates all of this gun's pooled bullets.
        gun.bullet.HideAll();
    }

    RaycastHit2D ray;
    /// <summary>
    /// Origin of the short obstacle probe cast in Move.
    /// </summary>
    public Vector2 posCash;
    private void UpdateState()
    {
        // While the game is not playing the unit is frozen in place, and state and sorting order
        // are left untouched.
        if (!GameManager.playing)
        {
            rigi.velocity = Vector2.zero;
            return;
        }
        switch (state)
        {
            case State.Fire:
                // Units hold position while firing.
                rigi.velocity = Vector2.zero;
                // Ticks the reload countdown; the return value is not used here.
                gun.UpdateState();
                // AllowMove is true only when the gun is ready but its target is gone, dead or out
                // of range. A reloading unit therefore stays put even if its target dies.
                if (gun.AllowMove())
                {
                    state = State.Move;
                }
                break;
            case State.Move:
                // Flip the sprite to face the target horizontally, keeping the magnitude of the
                // scale.
                if (target.transform.position.x > transform.position.x)
                {//right
                    transform.localScale = new Vector3(MathF.Abs(transform.localScale.x), transform.localScale.y);
                }
                else
                {//left
                    transform.localScale = new Vector3(-MathF.Abs(transform.localScale.x), transform.localScale.y);
                }
                // The probe starts 0.75 ahead of the unit (left for enemies, right for friends)
                // and 0.25 toward the target's vertical side. For example, a friend at (0,0)
                // chasing a target above probes from (0.75,0.25).
                if (transform.position.y < target.transform.position.y)
                {
                    if (isEnemy)
                    {
                        posCash = transform.position + new Vector3(-0.75f, 0.25f, 0);
                    }
                    else
                    {
                        posCash = transform.position + new Vector3(0.75f, 0.25f, 0);
                    }
                }
                else
                {
                    if (isEnemy)
                    {
                        posCash = transform.position + new Vector3(-0.75f, -0.25f, 0);
                    }
                    else
                    {
                        posCash = transform.position + new Vector3(0.75f, -0.25f, 0);
                    }
                }

                // Casts 0.25 units from the probe point, in the direction of the target, to see
                // whether anything stands in the way.
                if (isEnemy)
                {
                    ray = Physics2D.Raycast(posCash, target.transform.position - transform.position, 0.25f);
                    Debug.DrawRay(posCash, Vector3.Normalize(target.transform.position - transform.position) * 0.25f, Color.white);
                }
                else
                {
                    ray = Physics2D.Raycast(posCash, target.transform.position - transform.position, 0.25f);
                    Debug.DrawRay(posCash, Vector3.Normalize(target.transform.position - transform.position) * 0.25f, Color.white);
                }
                // Clear path: full speed straight at the target.
                if (ray.collider == null)
                {
                    rigi.velocity = Vector3.Normalize(target.transform.position - transform.position) * speed;
                }
                else
                {
                    if (isEnemy)
                    {
                        // Blocked by an ally with the same tag and layer (same side, same melee or
                        // range kind): step vertically away from it at half speed instead of
                        // pushing through.
                        if (ray.collider.gameObject.tag == "Enemy" && gameObject.layer == ray.collider.gameObject.layer)
                        {
                            // A unit below the blocker moves down, away from it; a unit at or
                            // above it moves up.
                            if (transform.position.y < ray.collider.transform.position.y)
                            {
                                rigi.velocity = Vector2.down * speed / 2;
                            }
                            else
                            {
                                rigi.velocity = Vector2.up * speed / 2;
                            }
                            Debug.DrawRay(posCash, Vector3.Normalize(target.transform.position - transform.position) * 0.25f, Color.red);
                        }
                        else
                        {
                            // Any other hit, such as an opponent or a different kind of ally,
                            // still moves straight at the target.
                            rigi.velocity = Vector3.Normalize(target.transform.position - transform.position) * speed;
                        }
                    }
                    else
                    {
                        // Same rule for friends: only a friendly blocker on the same layer causes
                        // a sidestep.
                        if (ray.collider.gameObject.tag == "Friend" && gameObject.layer == ray.collider.gameObject.layer)
                        {
                            if (transform.position.y < ray.collider.transform.position.y)
                            {
                                rigi.velocity = Vector2.down * speed / 2;
                            }
                            else
                            {
                                rigi.velocity = Vector2.up * speed / 2;
                            }
                            Debug.DrawRay(posCash, Vector3.Normalize(target.transform.position - transform.position) * 0.25f, Color.red);
                        }
                        else
                        {
                            rigi.velocity = Vector3.Normalize(target.transform.position - transform.position) * speed;
                        }
                    }
                }


                // Re-pick the nearest opponent every step, so the unit chases whoever is closest.
                FindTarget();
                // Entering Fire uses true 2D distance, while staying in Fire in level mode only
                // checks horizontal distance in Gun.ChekTarget.
                if (Vector2.Distance(target.transform.position, transform.position) < gun.range)
                {
                    state = State.Fire;
                }
                // The reload keeps counting down while walking, so a unit can arrive ready to
                // fire.
                gun.UpdateReloading();
                break;
        }
        // Lower units draw in front: y = 1.5 gives order -150 and y = -2 gives 200. The cast
        // truncates toward zero.
        sorting.sortingOrder = (int)(transform.position.y * -100);
    }
    /// <summary>
    /// Starts an attack only in the Fire state. Gun.Fire plays the animation and resets the
    /// cooldown, while the hit itself is applied by Gun.SubmitDamage.
    /// </summary>
    public void Fire()
    {
        if (state != State.Fire)
        {
            return;
        }
        gun.Fire();
    }
    /// <summary>
    /// Applies the hits received since the last call: Dead if hp reached zero, otherwise Hit. Does
    /// nothing if no damage arrived.
    /// </summary>
    public void UpdataDamage()
    {
        ChekHp();
    }
    /// <summary>
    /// Sets up a pooled unit for a new life. Order matters: isEnemy and gun.isEnemy must be set
    /// before FindTarget so the gun searches the opposing side, and stats must be assigned before
    /// ResetHp fills nowHp.
    /// </summary>
    internal void Born(bool _isEnemy, bool _merge, Vector2 _start, Vector3 _target)
    {
        // Both flags come from _merge, which switches the gun between merge-mode and level
        // targeting and range rules.
        gun.isMerge = merge = _merge;
        // Initial facing comes from the start point versus the destination, before any target
        // exists.
        if (_target.x > _start.x)
        {//right
            transform.localScale = new Vector3(MathF.Abs(transform.localScale.x), transform.localScale.y);
        }
        else
        {//left
            transform.localScale = new Vector3(-MathF.Abs(transform.localScale.x), transform.localScale.y);
        }
        isEnemy = _isEnemy;
        gameObject.SetActive(true);
        // The layer combines side and melee or range; together with the tag it decides which
        // allies count as blockers in Move.
        if (isEnemy)
        {
            if (gun.melle)
            {
                gameObject.layer = LayerMask.NameToLayer("EnemyMellie");
            }
            else
            {
                gameObject.layer = LayerMask.NameToLayer("EnemyRange");
            }
            body.color = enemyClr;
        }
        else
        {
            if (gun.melle)
            {
                gameObject.layer = LayerMask.NameToLayer("FriendMellie");
            }
            else
            {
                gameObject.layer = LayerMask.NameToLayer("FriendRange");
            }
            body.color = friendClr;
        }
        // Object name and tag both become Enemy or Friend; the tag is what the Move raycast
        // compares.
        name = tag = isEnemy ? "Enemy" : "Friend";
        gun.isEnemy = isEnemy;
        transform.position = _start;

        targetMove = _target;
        // Merge units keep whatever hp and damage they already hold; level units load them from
        // stage data.
        if (!merge)
        {
            if (isEnemy)
            {
                // Enemies use the current wave's stage values unscaled and take their kill reward
                // from it.
                StageData.Soldier sol = GameManager.timeLine.now.nowWave.stage.GetSoldier(type, isEnemy);
                hp = sol.hp * 1;
                gun.damage = sol.damage * 1;
                killCoin = sol.killCoin;
            }
            else
            {
                // Friends scale hp and damage by the CardController multipliers and take their
                // power cost from the stage; for example, hp 100 with a multiplier of 1.5 gives
                // 150.
                StageData.Soldier sol = GameManager.timeLine.now.nowStage.GetSoldier(type, isEnemy);
                hp = sol.hp * (isEnemy ? 1 : CardController.hp);
                gun.damage = sol.damage * (isEnemy ? 1 : CardController.damage);
                powerNeeded = (int)sol.powerNeeded;
            }
        }
        ResetHp();
        // Merge units are tracked by the merge manager; non-merge units only pick their first
        // target here.
        if (merge)
        {
            if (isEnemy)
                GameManager.mergeManager.enemy.Add(this);
            else
                GameManager.mergeManager.friend.Add(this);
        }
        else
        {
            FindTarget();
        }
    }

    public void FindTarget()
    {
        gun.FindTarget();
    }

    /// <summary>
    /// Removal and reward follow GameManager.merge, the global mode, not this unit's merge field.
    /// Enemies pay 1 in merge mode or killCoin in a level, and friends pay nothing. The death
    /// effect and stain show in both modes.
    /// </summary>
    public override void Dead()
    {
        // Deactivating first makes GetState false, so guns aiming at this unit stop treating it as
        // a valid target.
        Hide();
        if (GameManager.merge)
        {
            if (isEnemy)
            {
                GameManager.mergeManager.enemy.Remove(this);
                GameManager.mergeManager.AddReward(1, transform.position);
            }
            else
            {
                GameManager.mergeManager.friend.Remove(this);
            }
        }
        else
        {
            if (isEnemy)
            {
                GameManager.level.enemy.Remove(this);
                GameManager.level.AddReward(killCoin, transform.position);
            }
            else
            {
                GameManager.level.friend.Remove(this);
            }
        }
        GameManager.effect.Show(effectDeath, transform.position);
        GameManager.level.ShowStain(transform.position);
    }

    public override void Hit()
    {
        ani.Play("Hit");
    }

    /// <summary>
    /// Clears this gun's bullet pool; OnDestroy does the same when the unit is destroyed.
    /// </summary>
    internal void Clear()
    {
        gun.bullet.Clear();
    }

    public void OnDestroy()
    {
        gun.bullet.Clear();
    }
}

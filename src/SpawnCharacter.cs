/*
 * One side of a battle: a list of living units plus the base, which is itself the Hp this class
 * extends. Add and Remove keep alives and count in step. Every change makes the opposing side
 * retarget through GameManager.level. Units look up their targets with the FindNear methods, where
 * finalTarget stands in for the opposing base. ShowBase swaps the base model and resets its hp.
 */
using System.Collections.Generic;
using Dalsaza.Client.Sound;
using Dalsaza.Helper.Singleton;
using Dalsaza.Tool.Number;
using static Dalsaza.SpecialData;
using static Dalsaza.SpecialData.Language;
using static Dalsaza.SpecialData.Sound;
using UnityEngine;

public class SpawnCharacter : Hp
{
    public List<Characater> alives = new List<Characater>();
    public bool isEnemy;
    /// <summary>
    /// Mirrors alives.Count and bounds every loop here, so it must only change with alives.
    /// </summary>
    public int count;
    /// <summary>
    /// Included as a candidate by the Find methods besides the living units.
    /// </summary>
    public Hp finalTarget;
    public GameObject baseObj;
    public Animator baseAni;
    public Vector2 pivotBase = new Vector2(-0.5f, 0);

    public Sfx destoryBase_sfx;
    float distanceCash = 10000;
    /// <summary>
    /// Shared result buffer. Each FindNearTargets call clears it, so callers must copy the list if
    /// they keep it.
    /// </summary>
    List<Hp> targets = new List<Hp>();

    #region Mono Behavior
    public virtual void Awake()
    {
    }
    public virtual void Start()
    {
    }
    void LateUpdate()
    {
    }

    #endregion
    #region Fucntion
    /// <summary>
    /// Hides every unit, resets hp and empties the list so the side can be refilled.
    /// </summary>
    public virtual void Restart()
    {
        for (int i = 0, length = alives.Count; i < length; i++)
        {
            alives[i].Hide();
        }
        ResetHp();
        alives.Clear();
        count = 0;
        gameObject.SetActive(true);
    }
    public void SetFinalTarget(Hp _target)
    {
        finalTarget = _target;
    }
    public virtual void Add(Characater _unit)
    {
        alives.Add(_unit);
        count++;
        if (isEnemy)
        {
            GameManager.level.friend.FindTarget();
        }
        else
        {
            GameManager.level.enemy.FindTarget();
        }
    }
    /// <summary>
    /// count and retargeting change only when the unit was actually in the list, so a duplicate
    /// remove is harmless.
    /// </summary>
    public virtual void Remove(Characater _unit)
    {
        if (alives.Remove(_unit))
        {
            count--;
            if (isEnemy)
            {
                GameManager.level.friend.FindTarget();
            }
            else
            {
                GameManager.level.enemy.FindTarget();
            }
        }
    }
    int indexCash = -1;
    float distance;
    /// <summary>
    /// Returns the closest unit, but the base wins if it is strictly closer. With units at 3 and 5
    /// and the base at 2, the base is returned; with the base at 4, the unit at 3 is. Units 10000
    /// or more away are never picked, and null comes back when nothing qualifies.
    /// </summary>
    public Hp FindNearTarget(Vector2 _pos)
    {
        indexCash = -1;
        distanceCash = 10000;
        for (int i = 0; i < count; i++)
        {
            distance = Vector2.Distance(_pos, alives[i].transform.position);
            if (distance < distanceCash)
            {
                indexCash = i;
                distanceCash = distance;
            }
        }
        if (finalTarget != null && Vector2.Distance(_pos, finalTarget.transform.position) < distanceCash)
        {
            return finalTarget;
        }
        if (indexCash == -1)
            return null;
        else
            return alives[indexCash];
    }
    public List<Hp> FindNearTargets(Vector2 _pos, float _distance)
    {
        targets.Clear();

        for (int i = 0; i < count; i++)
        {
            if (Vector2.Distance(_pos, alives[i].transform.position) < _distance)
                targets.Add(alives[i]);
        }
        if (Vector2.Distance(_pos, finalTarget.transform.position) < _distance)
            targets.Add(finalTarget);
        return targets;
    }
    /// <summary>
    /// _arrow true keeps targets strictly to the right of _pos, and false keeps those strictly to
    /// the left. Targets level with _pos are dropped either way.
    /// </summary>
    public List<Hp> FindNearTargetsFront(Vector2 _pos, float _distance, bool _arrow)
    {
        targets.Clear();

        for (int i = 0; i < count; i++)
        {
            if (Vector2.Distance(_pos, alives[i].transform.position) < _distance)
            {
                if (_arrow)
                {
                    if (alives[i].transform.position.x > _pos.x)
                        targets.Add(alives[i]);
                }
                else
                {
                    if (alives[i].transform.position.x < _pos.x)
                        targets.Add(alives[i]);
                }
            }
        }
        if (Vector2.Distance(_pos, finalTarget.transform.position) < _distance)
        {
            if (_arrow)
            {
                if (finalTarget.transform.position.x > _pos.x)
                    targets.Add(finalTarget);
            }
            else
            {
                if (finalTarget.transform.position.x < _pos.x)
                    targets.Add(finalTarget);
            }
        }
        return targets;
    }
    #endregion
    public override void Hit()
    {
        baseAni.Play("Damage");
    }
    public override void Dead()
    {
        baseAni.Play("Destory");
        Singleton<SoundController>.Instance.Play((int)destoryBase_sfx);
    }
    public void DamageUnit()
    {
        for (int i = 0; i < count; i++)
        {
            alives[i].Fire();
        }
    }
    public void UpdateState()
    {
        for (int i = 0; i < count; i++)
        {
            alives[i].UpdataDamage();
        }
        finalTarget.ChekHp();
    }
    public void FindTarget()
    {
        for (int i = 0; i < count; i++)
        {
            alives[i].FindTarget();
        }
    }
    public void Hide()
    {
        gameObject.SetActive(false);
        baseObj.SetActive(false);
    }
    /// <summary>
    /// The old base is destroyed first, so only one base object exists. Rebind resets the new
    /// animator before hp is restored.
    /// </summary>
    public void ShowBase(GameObject _base)
    {
        if (baseObj != null)
        {
            Destroy(baseObj);
            baseObj = null;
        }
        baseObj = Instantiate(_base, transform);
        baseObj.transform.localPosition = Vector2.zero + pivotBase;
        baseAni = baseObj.GetComponent<Animator>();
        baseAni.Rebind();
        ResetHp();
    }
}

/*
 * A lobbed shell that flies from its launch point to where the target stood at launch, then deals
 * area damage after a delay. Move uses speed as the flight time: the shell lerps along the ground
 * while the arrow child rises by curveH times the arc height and turns to face its motion. Once
 * flight time plus delayDamage has passed, Damage hides the shell and hurts every Hp within area,
 * taking the merge or level teams according to the flag.
 */
using BreakInfinity;
using System.Collections.Generic;
using UnityEngine;

public class MortarBullet : Bulllet
{
    public Vector3 target;
    public float cash;

    Vector2 startPos;
    public AnimationCurve curveH;

    public float heigth = 5;
    private float targetHeigth = 5;
    public float area;
    public float delayDamage = 5;

    private List<Hp> targets = new List<Hp>();

    private float cashTime;

    public override void Born(bool _isEnemy, bool _isMerge, BigDouble _damage, Vector2 _pos, Hp _target)
    {
        base.Born(_isEnemy, _isMerge, _damage, _pos, _target);

        gameObject.SetActive(true);
        transform.position = startPos = _pos;

        target = _target.transform.position;

        cash = 0;

        // Firing upward adds the climb to the arc, so a shot from y 0 to y 3 with heigth 5 uses an
        // arc height of 8.
        if (_pos.y > target.y)
            targetHeigth = heigth;
        else
            targetHeigth = Mathf.Abs(_pos.y - target.y) + heigth;
    }

    public override bool Move()
    {
        if (!active)
            return false;

        base.Move();

        cash += Time.deltaTime;

        // speed is the flight time in seconds: with speed 2, cashTime is 0.5 after one second.
        if (cash < speed)
        {
            cashTime = cash / speed;
            transform.position = Vector2.Lerp(startPos, target, cashTime);
            arrow.localPosition = new Vector3(0, curveH.Evaluate(cashTime) * targetHeigth, 0);
            // The angle runs from the arrow's previous position to its current one, so it points
            // along the arc.
            arrow.eulerAngles = new Vector3(0, 0, FindDegree(cashPos, arrow.transform.position));
            cashPos = arrow.transform.position;
        }
        else
        if (cash > speed + delayDamage)
        {
            Damage();
            active = false;
        }
        return active;


    }

    private float FindDegree(Vector2 _start, Vector2 _target)
    {
        return Mathf.Atan2(_target.y - _start.y, _target.x - _start.x) * 180f / Mathf.PI;
    }

    private void Damage()
    {
        Hide();
        if (isMerge)
        {
            if (isEnemy)
                targets.AddRange(GameManager.mergeManager.friend.FindTargets(target, area));
            else
                targets.AddRange(GameManager.mergeManager.enemy.FindTargets(target, area));
        }
        else
        {
            if (isEnemy)
                targets.AddRange(GameManager.level.friend.FindNearTargets(target, area));
            else
                targets.AddRange(GameManager.level.enemy.FindNearTargets(target, area));
        }

        for (int i = 0, len = targets.Count; i < len; i++)
            targets[i].Damage(damage, isEnemy, isMerge);
        // Clearing the list keeps the next shot from hitting the old targets again.
        targets.Clear();
    }
}

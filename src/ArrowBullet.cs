/*
 * A projectile that flies in a straight line from its spawn point to the target's launch-time
 * position, while a child arrow is lifted along a height curve to form an arc. The flight lasts
 * speed seconds. After landing, its trigger collider is turned off, and delayDamage seconds later
 * it goes inactive so the base lifetime timer takes over.
 */
using UnityEngine;

public class ArrowBullet : Bulllet
{
    public float heigth=5f;
    private float targetHeigth= 5f;
    public Vector3 target;
    public float cash;
    public float delayDamage = 5f;
    Vector2 startPos;

    public AnimationCurve curveH;
    public Collider2D box;
    float cashTime;
    public override void Born(bool _isEnemy, bool _isMerge, BreakInfinity.BigDouble _damage, Vector2 _pos, Hp _target)
    {
        base.Born(_isEnemy, _isMerge, _damage, _pos,_target);

        transform.position = startPos = _pos;
        
        target = _target.transform.position;
        cash = 0;
        box.enabled = true;

        if (_pos.y > target.y)
        {
            targetHeigth = heigth;
        }
        else
        {
            // When launched from below, the arc rises over the height gap: start y 0, target y 3
            // and heigth 5 give 8.
            targetHeigth = Mathf.Abs(_pos.y - target.y) + heigth;
        }

        gameObject.SetActive(true);
    }
    public override bool Move()
    {

        if (!active) return false;
        base.Move();
        cash += Time.deltaTime;
        if (cash< speed)
        {
            // Normalised flight progress from 0 to 1, used for both the ground position and the
            // curve sample.
            cashTime = cash / speed;
            transform.position = Vector2.Lerp(startPos, target, cashTime);
            arrow.localPosition = new Vector3(0,curveH.Evaluate(cashTime)* targetHeigth,0);
        }
        else
        {
            if (cash > speed + delayDamage)
            {
                Damage();
                active = false;
            }
            box.enabled = false;
        }

        return active;
    }

    void Damage()
    {

    }

    public void OnTriggerEnter2D(Collider2D _collider)
    {
        // Enemy arrows hurt objects tagged Friend, and friendly arrows hurt those tagged Enemy. A
        // hit hides the arrow.
        if (isEnemy)
        {
            if (_collider.tag == "Friend")
            {
                _collider.GetComponent<Hp>().Damage(damage, isEnemy, isMerge);
                Hide();
            }
        }
        else
        {
            if (_collider.tag == "Enemy")
            {
                _collider.GetComponent<Hp>().Damage(damage, isEnemy, isMerge);
                Hide();
            }
        }
    }
}

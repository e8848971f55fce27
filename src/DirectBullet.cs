/*
 * A bullet that flies straight at its target Hp and hurts the first opposing collider it touches.
 * Born places the bullet and enables its collider. Move steps it toward the target's current
 * position at speed and stops it once it sits on that position. An enemy bullet hits colliders
 * tagged Friend, any other bullet hits ones tagged Enemy, and on a hit it deals its damage, hides
 * itself and plays the hit sound.
 */
using BreakInfinity;
using static Dalsaza.SpecialData.Sound;
using Dalsaza.Client.Sound;
using UnityEngine;
using Dalsaza.Helper.Singleton;

public class DirectBullet : Bulllet
{
    public Vector3 dir;
    public Hp target;

    public Collider2D collider;

    public Sfx damage_sfx;

    public override void Born(bool _isEnemy, bool _isMerge, BigDouble _damage, Vector2 _pos, Hp _target)
    {
        base.Born(_isEnemy, _isMerge, _damage, _pos, _target);

        gameObject.SetActive(true);
        transform.position = _pos;

        target = _target;
        collider.enabled = true;
    }

    public override bool Move()
    {
        if (!active)
            return false;

        base.Move();

        // MoveTowards lands exactly on the target when the step covers the remaining gap, so a
        // distance of exactly zero is reached and the collider is then switched off.
        if (Vector2.Distance(transform.position, target.transform.position) == 0)
        {
            active = false;
            collider.enabled = false;
        }
        else
            transform.position = Vector2.MoveTowards(transform.position, target.transform.position, Time.deltaTime * speed);
        return active;
    }

    public void OnTriggerEnter2D(Collider2D _collider)
    {
        if (isEnemy)
        {
            if (_collider.tag == "Friend")
            {
                _collider.GetComponent<Hp>().Damage(damage, isEnemy, isMerge);
                Hide();
                Singleton<SoundController>.Instance.Play((int)damage_sfx);
            }
        }
        else
            if (_collider.tag == "Enemy")
        {
            _collider.GetComponent<Hp>().Damage(damage, isEnemy, isMerge);
            Hide();
            Singleton<SoundController>.Instance.Play((int)damage_sfx);
        }
    }
}

/*
 * Shared health component for units. Damage accumulates in nowHp and is resolved later, so several
 * hits in one step lead to at most one Dead or Hit call. Subclasses override Hit, Dead and
 * UpdateHp, and the progress bar shows nowHp against hp.
 */
using UnityEngine;
using Dalsaza.Tool.ObjectPool;
using static Dalsaza.SpecialData;

[System.Serializable]
public class Hp : MonoBehaviour, ObjectPoolInterface
{
    [Header("-> Hp")]
    public bool ShowDefault;
    public BreakInfinity.BigDouble hp;
    public BreakInfinity.BigDouble nowHp;
    public bool change;
    public ProgressBarController progesbar;
    public virtual void Damage(BreakInfinity.BigDouble _value, bool _isEnemy, bool _isMerge)
    {
        // Only subtracts and flags the change; death is decided in ChekHp. The bar becomes visible
        // on the first hit even when ShowDefault hides it.
        nowHp -= _value;
        change = true;
        progesbar.gameObject.SetActive(true);
        // The effect reflects the attacker's side: enemy attackers use the friend-hit effect.
        if (_isEnemy)
        {
            GameManager.effect.Show(Particle.Soldier_Hit_Friend, transform.position, _value.ToInt().ToString());
        }
        else
        {
            GameManager.effect.Show(Particle.Soldier_Hit_Enemy, transform.position, _value.ToInt().ToString());
        }
    }

    public void ChekHp()
    {
        if (!change)
        {
            return;
        }
        change = false;
        // Clamp to zero so the bar never shows a negative value.
        if (nowHp <= 0)
        {
            nowHp = 0;
            Dead();
        }
        else
        {
            Hit();
        }
        UpdateHp();
    }

    public void ResetHp()
    {
        // Refills to hp, so hp must be set before this call.
        nowHp = hp;
        UpdateHp();
        if (ShowDefault)
        {
            progesbar.gameObject.SetActive(true);
        }
        else
        {
            progesbar.gameObject.SetActive(false);
        }
    }

    public bool GetState()
    {
        return gameObject.activeSelf;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
    public virtual void Hit()
    {

    }
    public virtual void Dead()
    {

    }
    public virtual void UpdateHp()
    {
        progesbar.SetValue(nowHp, hp);
    }
}

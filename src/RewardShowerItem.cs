/*
 * One flying reward icon, animated each frame in three phases keyed by state. Phase 0 moves from
 * the start to a jittered first point along wayX1 and wayY1 over time1, playing start_sfx halfway.
 * Phase 1 waits delay seconds, and phase 2 moves to the final point with linear x and way2-shaped
 * y over time2. At the end it invokes the callback, hides itself and plays end_sfx. Show resets
 * all of this, so an item can be reused.
 */
using Dalsaza.Client.Sound;
using Dalsaza.Helper.Singleton;
using static Dalsaza.SpecialData;
using Dalsaza.Tool.ObjectPool;
using UnityEngine;

public class RewardShowerItem : MonoBehaviour, ObjectPoolInterface
{
    public int state;

    public SpriteRenderer sr;

    public AnimationCurve wayX1;
    public AnimationCurve wayY1;
    public AnimationCurve way2;

    public Vector2 startPos;
    public Vector2 target1;
    public Vector2 target2;

    /// <summary>
    /// Random horizontal jitter added to the first waypoint, between range.x and range.y.
    /// </summary>
    public Vector2 range;

    /// <summary>
    /// Seconds elapsed in the current phase; reset to zero at each phase change.
    /// </summary>
    public float cash;
    public float time1 = 1;
    public float time2 = 2;
    public float delay = 2;

    private Vector2 cashPos;

    public UnityEngine.Events.UnityAction action;
    public Dalsaza.SpecialData.Sound.Sfx start_sfx;
    public Dalsaza.SpecialData.Sound.Sfx end_sfx;

    private bool playsound;

    public void Init()
    {
    }

    private void LateUpdate()
    {
        Move();
    }

    public void Show(Sprite _sprite, Vector2 _startPos, Vector2 _target1, Vector2 _target2, UnityEngine.Events.UnityAction _action)
    {
        cashPos = startPos = transform.position = _startPos;
        action = _action;
        target1 = _target1 + new Vector2(Random.Range(range.x, range.y), 0);
        target2 = _target2;
        gameObject.SetActive(true);
        cash = 0;
        state = 0;
        sr.sprite = _sprite;
        // Re-arms the halfway sound for this flight.
        playsound = true;
    }

    public bool GetState()
    {
        return gameObject.activeSelf;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void Move()
    {
        cash += Time.deltaTime;
        switch (state)
        {
            case 0:
                // Curve output is used unclamped, so curves beyond 0..1 overshoot the waypoints;
                // with time1 of 1 and cash of 0.5, both curves are sampled at 0.5.
                cashPos.x = Lerp(startPos.x, target1.x, wayX1.Evaluate(cash / time1));
                cashPos.y = Lerp(startPos.y, target1.y, wayY1.Evaluate(cash / time1));
                if (cash >= time1)
                {
                    state = 1;
                    cash = 0;
                }
                if (playsound && cash >= time1 / 2)
                {
                    Singleton<SoundController>.Instance.Play((int)start_sfx);
                    playsound = false;
                }
                break;
            case 1:
                if (cash > delay)
                {
                    state = 2;
                    cash = 0;
                }
                break;
            case 2:
                cashPos.x = Lerp(target1.x, target2.x, cash / time2);
                cashPos.y = Lerp(target1.y, target2.y, way2.Evaluate(cash / time2));
                if (cash >= time2)
                {
                    // The callback runs before the item hides, so it sees the item still active at
                    // the target.
                    action?.Invoke();
                    Hide();
                    Singleton<SoundController>.Instance.Play((int)end_sfx);
                }
                break;
        }
        // Position is written every frame, including the wait phase, where it holds the last point
        // from phase 0.
        transform.position = cashPos;
    }
    /// <summary>
    /// Unclamped linear interpolation: Lerp(2, 6, 0.25) is 3.
    /// </summary>
    public float Lerp(float _start, float _target, float _value)
    {
        return (_start + (_target - _start) * _value);
    }
}

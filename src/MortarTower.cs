/*
 * Turret that fires one pooled projectile at a fixed target point for each player click on the
 * tower. LateUpdate steps a small state machine. Reloading waits for the timer; Fire rotates
 * toward the target, launches a bullet and restarts the timer; Find then waits for a left click
 * inside the tower's circle collider to start the next round. Idle and Rotating are not handled.
 */
using UnityEngine;
using Dalsaza.Tool.ObjectPool;

public class MortarTower : MonoBehaviour
{
    public State state;
    public Transform target;

    public float fireRate = 3;
    public ObjectPool<Bulllet> gun;

    public float timer;

    public CircleCollider2D collider;

    private Vector2 cashPos;
    private bool click;

    public enum State
    {
        Idle,
        Find,
        Rotating,
        Reloading,
        Fire,
    }
    private void Awake()
    {
        // Detaching keeps the aim point fixed in world space when the tower moves or turns.
        target.parent = null;
        gun.Init();
        // Starts in Reloading, so the first shot needs no click once timer is at or below zero.
        state = State.Reloading;
        collider = GetComponent<CircleCollider2D>();
    }
    private void LateUpdate()
    {
        Fire();
    }

    private void Fire()
    {
        switch (state)
        {
            case State.Find:
                if (Input.GetMouseButtonDown(0))
                {
                    cashPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    // The click counts only if it lands inside this tower's collider.
                    if (collider.OverlapPoint(cashPos))
                    {
                        state = State.Reloading;
                    }
                }
                break;

            case State.Reloading:
                if (timer <= 0)
                {
                    state = State.Fire;
                }

                break;

            case State.Fire:
                if (AllowFire())
                {
                    state = State.Find;
                    transform.eulerAngles = new Vector3(0, 0, 90 + FindDegree(target.position, transform.position));
                    BornBullet();
                }
                else
                {
                    state = State.Find;
                }
                break;
        }
        // The timer runs down in every state, so after a long wait in Find the next click fires
        // without further delay.
        timer -= Time.deltaTime;
    }

    private bool AllowFire()
    {
        return true;
    }
    private void BornBullet()
    {
        gun.EmptyObject.BornToTarget(transform.position, target.position);
        timer = fireRate;
    }
    private float FindDegree(Vector2 _start, Vector2 _target)
    {
        return Mathf.Atan2(_target.y - _start.y, _target.x - _start.x) * 180 / Mathf.PI;
    }
}

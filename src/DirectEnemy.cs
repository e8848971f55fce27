/*
 * An enemy that flies straight along its local up axis, placed and rotated by Born.
 */
using UnityEngine;

public class DirectEnemy : BaseEnemy
{
    public Vector3 dir;
    public override void Move()
    {
        transform.position +=  transform.up * speed * Time.deltaTime;
    }

    public override void Born(Vector2 _pos, Vector3 _dir)
    {
        base.Born(_pos, _dir);
        gameObject.SetActive(true);
        transform.position = _pos;
        // _dir is applied as Euler angles, so (0,0,90) makes it move toward world left.
        transform.eulerAngles = _dir;
    }
}

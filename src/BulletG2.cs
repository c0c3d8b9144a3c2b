/*
 * Player bullet that moves its two children half a unit below and above on each enable.
 */
using UnityEngine;

public class BulletG2 : PlayerBullet{
    public Transform Child1;
    public Transform Child2;
    public override void OnEnable()
    {
        base.OnEnable();
        Child1.localPosition = new Vector3(0, -0.5f);
        Child2.localPosition = new Vector3(0, .5f);
    }
}

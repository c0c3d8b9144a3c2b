/*
 * Enemy bullet that uses BulletE's timer, hindrance check and movement unchanged.
 */
using UnityEngine;

public class BulletE1 : BulletE
{
}

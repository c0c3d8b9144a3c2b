/*
 * Enemy bullet with all of its behavior inherited from BulletE unchanged.
 */
using UnityEngine;

public class BulletE2 : BulletE
{
}

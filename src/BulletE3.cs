/*
 * Enemy bullet that adds nothing to BulletE's timed, leftward, hindrance-checked flight.
 */
using UnityEngine;

public class BulletE3 : BulletE
{
}

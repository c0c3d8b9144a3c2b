/*
 * Small helpers shared by the enemies.
 */
using UnityEngine;

public static class BasicMethod
{
    /// <summary>
    /// Rotation for a bullet at from aimed at to. Enemy bullets travel along their local left, so
    /// the angle of the direction gets 180 degrees added, plus offset for spread shots: a target
    /// straight to the right gives 180 degrees, straight above gives 270.
    /// </summary>
    public static Quaternion GetAngle(GameObject from, GameObject to, float offset = 0)
    {
        Vector3 dir = to.transform.position - from.transform.position;
        return Quaternion.Euler(0, 0, Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg + 180 + offset);
    }
}

/*
 * Enemy bullet with no lifetime timer. BulletSkyDown absorbs it, and disabling it clears its
 * trail.
 */
using UnityEngine;

public class BullM2Skill3 : BulletE
{
    public override void OnEnable()
    {

    }

    void OnDisable()
    {
        if (Trail)
        {
            Trail.Clear();
            Trail.gameObject.SetActive(false);
        }
    }
}

/*
 * Every frame that a SizeX by SizeY box at this object touches PlayerLayerMask, PlayerCrl.TrapHit
 * is called with Dmg.
 */
using UnityEngine;

public class Liquid : TrapCs
{
 	void Update()
    {
        if (Physics2D.BoxCast(transform.position, new Vector2(SizeX, SizeY), 1f, Vector2.zero, 1f, PlayerLayerMask).collider != null)
        {
            PlayerCrl.Ins.TrapHit(Dmg);
        }
    }
}

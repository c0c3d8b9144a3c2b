/*
 * Always-armed trap that calls TrapHit on every frame the player overlaps its SizeX by SizeY box.
 */
using UnityEngine;

public class ThornBoxFly : TrapCs
{
    void Update()
    {
        RaycastHit2D player = Physics2D.BoxCast(transform.position, new Vector2(SizeX, SizeY), 1, Vector2.zero, 1, PlayerLayerMask);
        if (player.collider != null)
        {
            PlayerCrl.Ins.TrapHit(Dmg);
        }
    }
}

/*
 * One of Boss2's two lasers. The boss turns its object on at the "start" event of skill4 with
 * laserDamage set, and off at the "end" event; while it is on, the player loses laserDamage health
 * per second while the line from the laser's origin to Pos, its far end, crosses the player.
 */
using UnityEngine;

public class LaserBoss2 : MonoBehaviour
{
    public float laserDamage;
    public Transform Pos;
    public LayerMask PlayerMask;

    private void Update()
    {
        if (Physics2D.Linecast(transform.position, Pos.position, PlayerMask).collider != null)
        {
            PlayerCrl.Ins.LaserHited(laserDamage * Time.deltaTime);
        }
    }
}

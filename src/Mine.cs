/*
 * Each frame, box-casts the inherited trap size at the mine's position against the player layer.
 * On a hit it damages the player, spawns an effect, plays a sound and deactivates itself.
 */
using UnityEngine;

public class Mine : TrapCs
{
    void Update()
    {
        if (Physics2D.BoxCast(transform.position,new Vector2(SizeX,SizeY),1,Vector2.zero,1, PlayerLayerMask).collider != null)
        {
            PlayerCrl.Ins.TrapHit(Dmg);
            PoolManager.Ins.CreatEffNew(2, transform.position, new Vector3());
            SoundController.Ins.PlaySound(SoundController.Ins.mine, 1);
            gameObject.SetActive(false);
        }
    }
}

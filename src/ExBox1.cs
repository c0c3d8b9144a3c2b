/*
 * A destructible object that each frame checks for one player bullet overlapping its box. It
 * subtracts that bullet's Dmg from Durability and deactivates the bullet. At zero or below,
 * Explode hits the player caught in radius Rad for 2 and every enemy caught there for 3. Boom then
 * spawns pool effect 2 and deactivates the object.
 */
using UnityEngine;

public class ExBox1 : MonoBehaviour
{
    public bool IsShowGiz;
    public float Rad;
    public LayerMask LayerPlayer, LayerEnemy;
    public float Durability;
    public LayerMask LayerPlayBull;
    void Update()
    {
        // A zero direction with distance 1 makes this an overlap test of a 1.469925 by 2.52 box at
        // angle 1. BoxCast returns a single hit, so at most one bullet is handled per frame.
        RaycastHit2D rayHit = Physics2D.BoxCast(transform.position, new Vector2(1.469925f, 2.52f), 1F, Vector2.zero, 1, LayerPlayBull);
        if(rayHit.collider != null)
        {
            CheckDurability(rayHit.collider.GetComponent<PlayerBullet>().Dmg);
            rayHit.collider.gameObject.SetActive(false);
        }
    }
    public void CheckDurability(float dmg)
    {
        Durability -= dmg;

        if(Durability <= 0)
        {
            Explode();
            gameObject.SetActive(false);
        }
    }

    public void Explode()
    {
        RaycastHit2D rayHit = Physics2D.CircleCast(transform.position, Rad, Vector2.zero, 1, LayerPlayer);
        if (rayHit.collider != null)
        {
            if(rayHit.collider.tag == "Player")
            {
                PlayerCrl.Ins.EnemyHit(2);
            } 
        }
        foreach (RaycastHit2D rayHit2 in Physics2D.CircleCastAll(transform.position, Rad, Vector2.zero, 1, LayerEnemy))
        {
            if (rayHit2.collider.tag == "enemy")
            {
                rayHit2.collider.GetComponent<ParentEnemy>().BullPlayerHit(3);
            }
        }
        Boom();
    }
    public void Boom()
    {
        PoolManager.Ins.CreatEffNew(2, transform.position, new Vector3());
        gameObject.SetActive(false);
    }
    public void OnDrawGizmosSelected()
    {
        if (IsShowGiz == false)
        {
            return;
        }
        Gizmos.color = Color.red;
        // This is the same size as the box in Update, so the red cube shows the bullet-hit area
        // and the sphere shows the blast radius.
        Gizmos.DrawCube(transform.position, new Vector3(1.469925f, 2.52f));

        Gizmos.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        Gizmos.DrawSphere(transform.position, Rad);
    }
}

/*
 * Wide horizontal zone that absorbs two kinds of enemy bullets. It relaunches each one at the
 * player's x, just below the zone, with the absorbed bullet's damage.
 */
using UnityEngine;

public class BulletSkyDown : MonoBehaviour
{
    public LayerMask LayerBullE;

    void Update()
    {
        // Only one hit is handled per frame, and other bullet types on LayerBullE are left alone.
        RaycastHit2D hit = Physics2D.BoxCast(transform.position, new Vector2(20, 1.5f), 1, Vector2.zero, 1, LayerBullE);
        if (hit.collider != null)
        {
            if (hit.collider.GetComponent<BullM2Skill3>())
            {
                SpawnBull(hit.collider.GetComponent<BullM2Skill3>().Dmg);
                hit.collider.gameObject.SetActive(false);
            }
            else if(hit.collider.GetComponent<BullB1_2Skill1>())
            {
                Skill1B1_2(hit.collider.GetComponent<BullB1_2Skill1>().Dmg);
                hit.collider.gameObject.SetActive(false);
            }
        }
    }

    public void SpawnBull(float dmg)
    {
        PoolManager.Ins.CreatBullE(9, new Vector2(PlayerCrl.Ins.transform.position.x, transform.position.y - 1), Quaternion.Euler(0, 0, 90), dmg);
    }

    public void Skill1B1_2(float dmg)
    {
        // Uses pool id 22 two units below the zone, rather than 9 one unit below, and sets the
        // spawned bullet's Type to 1.
        PoolManager.Ins.BullE(22, new Vector2(PlayerCrl.Ins.transform.position.x, transform.position.y - 2), Quaternion.Euler(0, 0, 90), dmg).GetComponent<BullB1_2Skill1>().Type = 1;
    }
    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireCube(transform.position, new Vector2(20, 1.5f));
    }
}

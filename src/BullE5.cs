/*
 * Boss bomb that explodes when it touches ground or the player. A small box test triggers a radius
 * test that can damage the player, then an effect plays and the bomb disables itself.
 */
using UnityEngine;

public class BullE5 : BulletE
{
    public bool IsShowGiz;

    public float Rad;

    public override void OnEnable()
    {
        base.OnEnable();
    }

    /// <summary>
    /// Replaces the base update, so the base hindrance check and leftward movement don't run here.
    /// </summary>
    public override void Update()
    {
        CheckExplode();
    }

    public void CheckExplode()
    {
        RaycastHit2D hit = Physics2D.BoxCast(transform.position, new Vector2(0.5f, 0.5f), 1, Vector2.zero, 1, LayerHindrance);
        if (hit.collider != null)
        {
            if (hit.collider.tag == "ground" || hit.collider.tag == "Player")
            {
                Explode();
            }
        }
    }
    public void Explode()
    {
        // CircleCast returns a single hit, so damage lands only when that first hit is the player.
        RaycastHit2D hit = Physics2D.CircleCast(transform.position, Rad, Vector2.zero, 1, LayerHindrance);
        if (hit.collider != null)
        {
            if (hit.collider.tag == "Player")
            {
                PlayerCrl.Ins.EnemyHit(Dmg);
            }
        }
        Boom();
    }

    public void Boom()
    {
        PoolManager.Ins.CreatEffNew(2, transform.position);
        gameObject.SetActive(false);
    }

    public void OnDrawGizmosSelected()
    {
        if (!IsShowGiz) return;
        Gizmos.color = Color.red;
        Gizmos.DrawCube(transform.position, new Vector3(0.5f, 0.5f));
        Gizmos.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        Gizmos.DrawSphere(transform.position, Rad);
    }
}

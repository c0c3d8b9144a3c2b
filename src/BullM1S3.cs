/*
 * Short-lived hit zone that restarts its particle effect and lasts one second. Through a box above
 * its origin, it damages the player at most once per activation.
 */
using UnityEngine;

public class BullM1S3 : BulletE
{
    public LayerMask LayerPlayer;
    public bool IsHit;
    public ParticleSystem Eff;
    public override void OnEnable()
    {
        // Calling Stop before Play restarts the effect from the beginning on reuse.
        Eff.Stop();
        Eff.Play();
        IsHit = false;
        CancelInvoke();
        Invoke("Off", 1);
    }

    public override void Update()
    {
        if (IsHit) return;
        RaycastHit2D hit = Physics2D.BoxCast(transform.position + new Vector3(0, 1.2f), new Vector2(1.5f, 2.5f), 1, Vector2.zero, 1, LayerPlayer);
        if (hit.collider != null)
        {
            IsHit = true;
            PlayerCrl.Ins.LaserHited(Dmg);
        }
    }

    public override void Off()
    {
        gameObject.SetActive(false);
    }

    public void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireCube(transform.position + new Vector3(0, 1.2f), new Vector2(1.5f, 2.5f));
    }
}

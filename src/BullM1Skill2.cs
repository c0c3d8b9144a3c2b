/*
 * Stationary enemy projectile that lives 3 seconds. Its Update is empty, so nothing here moves it
 * or tests for hits.
 */
using UnityEngine;

public class BullM1Skill2 : BulletE
{
    public override void OnEnable()
    {
        CancelInvoke();
        Invoke("Off", 3);
        // Resets the scale so a reused projectile starts at normal size.
        transform.localScale = Vector3.one;
    }

    public override void Update()
    {

    }

    public void CheckHindrance()
    {
        RaycastHit2D hit = Physics2D.BoxCast(transform.position, new Vector2(.5f, .05f), 1, Vector2.zero, 1, LayerHindrance);
        if (hit.collider != null)
        {
            if (hit.collider.name != "xuyen")
                Off();
        }
    }

    public override void Off()
    {
        CancelInvoke();
        gameObject.SetActive(false);
    }
}

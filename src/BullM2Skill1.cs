/*
 * Enemy projectile with no lifetime timer and no movement here. It ends only when its hindrance
 * test finds a collider not named xuyen.
 */
using UnityEngine;

public class BullM2Skill1 : BulletE
{
    public override void OnEnable()
    {
    }

    public override void Update()
    {
        CheckHindrance();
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

/*
 * Base enemy bullet. It travels along its local left at Speed and disables itself when it touches
 * a hindrance or when TimeOff runs out. It clears its trail on disable so it can be reused.
 */
using UnityEngine;

public class BulletE : MonoBehaviour
{
    public int Id;

    public float Speed;
    public float TimeOff;

    public LayerMask LayerHindrance;

    public float Dmg;

    public TrailRenderer Trail;

    public int SideEffect;
    public float TimeSE;

    public bool IsFollow;

    public Vector3 Velocity;

    public virtual void OnEnable()
    {
        // Cancels any pending Off first, so a reused bullet doesn't keep a timer from its last
        // life.
        CancelInvoke();
        Invoke("Off", TimeOff);
    }

    public virtual void Update()
    {
        CheckHindrance();
        transform.Translate(Vector3.left * Speed * Time.deltaTime);
    }

    public void CheckHindrance()
    {
        RaycastHit2D hit = Physics2D.BoxCast(transform.position, new Vector2(.5f, .05f), 1, Vector2.zero, 1, LayerHindrance);
        if (hit.collider != null)
        {
            // Colliders named xuyen are passed through.
            if (hit.collider.name != "xuyen")
                Off();
        }
    }

    public virtual void Off()
    {
        CancelInvoke();
        gameObject.SetActive(false);
    }
    void OnDisable()
    {
        if (Trail)
        {
            Trail.Clear();
            Trail.gameObject.SetActive(false);
        }
        CancelInvoke();
    }
}

/*
 * Enemy bullet that lives 3 seconds and moves along its local left with no hindrance check.
 */
using UnityEngine;

public class BulletE7 : BulletE
{
    public virtual void OnEnable()
    {
        Invoke("Off", 3);
    }

    public virtual void Update()
    {
        transform.Translate(Vector3.left * Speed * Time.deltaTime);
    }

    public override void Off()
    {
        CancelInvoke();
        gameObject.SetActive(false);
    }
}

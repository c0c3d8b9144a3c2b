/*
 * Lives five seconds, and each activation kills tweens and resets scale to 0.3.
 */
using DG.Tweening;
using UnityEngine;

public class BulletE15 : BulletE
{
	public override void OnEnable()
	{
		CancelInvoke();
		Invoke("Off", 5);

		transform.DOKill();
		transform.localScale = new Vector3(0.3f, 0.3f);
	}

}

/*
 * Bullet that lives at most 3 seconds and grows from scale 1 to 2 over 0.3 s. Each frame it tests
 * a 0.6 box against LayerHindrance and turns off on contact.
 */
using DG.Tweening;
using UnityEngine;

public class BullB2Skill1 : BulletE
{
	public override void OnEnable()
	{
		CancelInvoke();
		Invoke("Off", 3);

		transform.localScale = Vector3.one;

		transform.DOScale(new Vector3(2f, 2f, 2f), 0.3f).SetEase(Ease.Linear);
	}

	public override void Update()
	{
		CheckHindrance();
	}

	public void CheckHindrance()
	{
		var hit = Physics2D.BoxCast(transform.position, new Vector2(0.6f, 0.6f), 1f, Vector2.zero, 1f, LayerHindrance);

		if (hit.collider != null)
		{
			Off();
		}
	}

	/// <summary>
	/// Cancelling the 3 s timer here stops it from disabling a later reuse.
	/// </summary>
	public override void Off()
	{
		CancelInvoke();
		gameObject.SetActive(false);
	}
}

/*
 * Bullet with no movement of its own here; each frame it linecasts half a unit to the left or
 * right, chosen by IsLeft, and turns off on touching LayerHindrance.
 */
using UnityEngine;

public class BullB1_2Skill3 : BulletE
{
	public bool IsLeft;

	public override void OnEnable()
	{
		CancelInvoke();
	}

	public override void Update()
	{
		Vector3 pos;
		if (IsLeft)
		{
			pos = transform.position + new Vector3(-0.5f, 0);
		}
		else
		{
			pos = transform.position + new Vector3(0.5f, 0);
		}

		RaycastHit2D hit;
		hit = Physics2D.Linecast(transform.position, pos, LayerHindrance);

		if (hit.collider != null)
		{
			Off();
		}
	}

	/// <summary>
	/// Cancels any pending Invoke so a scheduled Off cannot fire after the bullet is reused from
	/// the pool.
	/// </summary>
	public override void Off()
	{
		CancelInvoke();
		gameObject.SetActive(false);
	}
}

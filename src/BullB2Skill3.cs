/*
 * Bullet with the same 3 s lifetime and 0.3 s growth to double scale. It waits until its 1 by 1
 * box touches LayerHindrance and then gives one horizontal push of 280 toward the side the player
 * is on.
 */
using DG.Tweening;
using UnityEngine;

public class BullB2Skill3 : BulletE
{
	public bool IsMove;
	public bool IsTarget;

	public override void OnEnable()
	{
		IsMove = false;
		IsTarget = false;
		CancelInvoke();
		Invoke("Off", 3);

		transform.localScale = Vector3.one;

		transform.DOScale(new Vector3(2f, 2f, 2f), 0.3f).SetEase(Ease.Linear);
	}

	public override void Update()
	{
		// IsMove stops the ground check after the first contact, so the push is applied only once
		// per activation.
		if (IsMove == false)
		{
			CheckGround();
		}
	}

	public void CheckGround()
	{
		var hit = Physics2D.BoxCast(transform.position, new Vector2(1f, 1), 1f, Vector2.zero, 1f, LayerHindrance);

		if (hit.collider != null)
		{
			IsMove = true;

			// Compares only x positions: a bullet to the player's left pushes right, and any other
			// position pushes left.
			if (transform.position.x < PlayerCrl.Ins.transform.position.x)
			{
				GetComponent<Rigidbody2D>().AddForce(new Vector2(280, 0));
			}
			else
			{
				GetComponent<Rigidbody2D>().AddForce(new Vector2(-280, 0));
			}
		}
	}

	public override void Off()
	{
		CancelInvoke();
		gameObject.SetActive(false);
	}
}

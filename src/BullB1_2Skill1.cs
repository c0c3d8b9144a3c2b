/*
 * Projectile that moves along its own left axis each frame and checks a thin box against
 * LayerHindrance. When Type is 1, touching any collider not named "xuyen" spawns two Type 2 copies
 * one unit up, rotated 180 degrees apart so they travel in opposite directions, and removes the
 * original. A Type 2 bullet simply turns off on contact.
 */
using UnityEngine;

public class BullB1_2Skill1 : BulletE
{
	public int Type;

	/// <summary>
	/// Empty on purpose, so none of BulletE's activation logic runs for this bullet.
	/// </summary>
	public override void OnEnable()
	{

	}

	public override void Update()
	{
		CheckHindrance();

		// Translate works in local space by default, so the -180 rotation given to one split copy
		// reverses its travel.
		transform.Translate(Vector3.left * Speed * Time.deltaTime);
	}

	public void CheckHindrance()
	{
		var hit = Physics2D.BoxCast(transform.position, new Vector2(0.5f, 0.05f), 1f, Vector2.zero, 1f, LayerHindrance);

		if (hit.collider != null && hit.collider.name != "xuyen")
		{
			if (Type == 1)
			{
				PoolManager.Ins.BullE(22, transform.position + new Vector3(0, 1), Quaternion.Euler(0, 0, -180), Dmg)
					.GetComponent<BullB1_2Skill1>()
					.Type = 2;

				PoolManager.Ins.BullE(22, transform.position + new Vector3(0, 1), Quaternion.Euler(0, 0, 0), Dmg)
					.GetComponent<BullB1_2Skill1>()
					.Type = 2;
				Off();
			}
			else if (Type == 2)
			{
				Off();
			}
		}


	}
	/// <summary>
	/// Clears and hides the trail so a pooled bullet does not show a streak from its last position.
	/// </summary>
	private void OnDisable()
	{
		if (Trail)
		{
			Trail.Clear();
			Trail.gameObject.SetActive(false);
		}
	}

}

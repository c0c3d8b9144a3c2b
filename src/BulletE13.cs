/*
 * Homing bullet that is turned off after 10 seconds. For a limited time it keeps aiming at the
 * player; each frame it turns by at most a unit vector toward the desired direction while keeping
 * its speed fixed at max_speed. The sprite is rotated to match its path.
 */
using UnityEngine;

public class BulletE13 : BulletE
{
	public Transform Target;

	public float max_velocity;
	public float mass;
	public float max_speed;
	public float max_force;

	public Vector3 desired_velocity;

	public Vector3 steering;

	public float MaxTimeTarget;
	public float TimeTarget;

	Vector3 oldPos;
	public override void OnEnable()
	{
		CancelInvoke();
		Invoke("Off", 10);
		TimeTarget = MaxTimeTarget;
		Target = PlayerCrl.Ins.transform;
		if (Trail != null)
		{
			Trail.Clear();
		}
	}

	public override void Update()
	{
		// Counts down by a fixed 0.02 per frame, not by deltaTime, so homing lasts MaxTimeTarget /
		// 0.02 frames; for example, 1 gives 50 frames. After that desired_velocity stays frozen
		// and the bullet settles onto its last heading.
		TimeTarget -= 0.02f;
		if (TimeTarget > 0)
		{
			desired_velocity = (PlayerCrl.Ins.transform.position - transform.position).normalized * max_velocity;
		}

		steering = desired_velocity - Velocity;
		steering.Normalize();

		// Adding a unit steering vector and renormalising limits how sharply it can turn each
		// frame, while the scaling below restores the speed exactly.
		Velocity += steering;
		Velocity.Normalize();
		Velocity *= max_speed;
		transform.position += Velocity * Time.deltaTime;

		// The angle is only refreshed after 0.1 units of travel, so tiny steps do not jitter the
		// rotation. atan2 of old minus new gives the backward direction, then 90 degrees are
		// subtracted.
		if (Vector2.Distance(transform.position, oldPos) > 0.1f)
		{
			transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2((oldPos.y - transform.position.y), (oldPos.x - transform.position.x)) * Mathf.Rad2Deg - 90);
			oldPos = transform.position;
		}
	}

	private void OnDisable()
	{
		if (Trail != null)
		{
			Trail.Clear();
			Trail.gameObject.SetActive(false);
		}
	}
}

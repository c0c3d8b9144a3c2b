/*
 * A Unity boss enemy. Init rolls a level from saved preferences and loads its stats from a data
 * table, then the boss waits until a box check in Update touches the stop-camera layer. At that
 * point it takes over the main camera, records a baseline of the player's HP and starts a chain of
 * attack coroutines. Each skill, once finished, starts the next one based on how much HP the
 * player lost since that baseline. Spine animation events time the punches and bullet spawns.
 * Update and Skill3 share the IsSkill3, IsBurn and TimeBurn fields that drive the burn area.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;

public class Boss1_3 : ParentEnemy
{
	/// <summary>
	/// Clears the burn state and stops its particles, so a re-enabled object starts with no burn
	/// area running.
	/// </summary>
	public override void OnEnable()
	{
		this.IsSkill3 = false;
		this.IsBurn = false;
		this.EffSkill3.Stop();
	}

	public override void Init()
	{
		// Cancels invokes, coroutines and tweens left from earlier activity, so none of them fire
		// against the freshly reset state.
		base.CancelInvoke();
		base.StopAllCoroutines();
		this.transform.DOKill(false);
		this.TimeAtk = 3f;
		this.IsDie = false;
		this.Rigd = base.GetComponent<Rigidbody2D>();
		BGController.Instance.Check.Add(base.transform);
		// Mode 1 picks a level from the current map's range plus a difficulty bonus. Mode 2 uses a
		// fixed range. Any other mode leaves lve at whatever value it already had.
		int mode = PlayerPrefs.GetInt("Mode", 1);
		if (mode == 1)
		{
			int idMap = PlayerPrefs.GetInt("Idmap", 0);
			if (idMap == 0)
			{
				this.LvMin = DataController.Ins.LstLevelInfo[0].LvEMin;
				this.LvMax = DataController.Ins.LstLevelInfo[0].LvEMax;
			}
			else
			{
				this.LvMin = DataController.Ins.LstLevelInfo[idMap].LvEMin;
				this.LvMax = DataController.Ins.LstLevelInfo[idMap].LvEMax;
			}
			// Integer Random.Range excludes its max, so the +1 makes LvMax reachable and the -1
			// turns the level into a zero-based index. Example: LvEMin 2 and LvEMax 4 give 2..4,
			// so lve is 1..3; difficulty 2 then makes it 7..9. The result must stay inside
			// LstDataB1_3.
			this.lve = UnityEngine.Random.Range(this.LvMin, this.LvMax + 1) - 1;
			int difficult = PlayerPrefs.GetInt("Difficult", 0);
			if (difficult == 1)
			{
				this.lve += 3;
			}
			else if (difficult == 2)
			{
				this.lve += 6;
			}
		}
		else if (mode == 2)
		{
			// Yields 7, 8 or 9.
			this.lve = UnityEngine.Random.Range(7, 10);
		}
		this.MaxHp = DataController.Ins.LstDataB1_3[this.lve].HP;
		this.Hp = this.MaxHp;
		this.NoHit = false;
		this.IsMove = false;
		this.IsStopCam = false;
		this.IsSound = false;
		this.Dmg1 = DataController.Ins.LstDataB1_3[this.lve].Damage1;
		this.Dmg2 = DataController.Ins.LstDataB1_3[this.lve].Damage2;
		this.Dmg3 = DataController.Ins.LstDataB1_3[this.lve].Damage3;
		this.Dmg4 = DataController.Ins.LstDataB1_3[this.lve].Damage4;
		this.DmgE = DataController.Ins.LstDataB1_3[this.lve].Damage1;
		this.Speed = DataController.Ins.LstDataB1_3[this.lve].Speed * 0.67f;
		this.Cooldown = DataController.Ins.LstDataB1_3[this.lve].Cooldown;
		this.Exp = DataController.Ins.LstDataB1_3[this.lve].Exp;
		this.IsHited = false;
		this.TimeHited = 0f;
		this.IsTarget = false;
		// Hides the HP bar by making both images transparent and restoring full fill scale.
		if (this.HpBarImg != null)
		{
			this.HpBarImg.DOKill(false);
			this.HpImg.DOKill(false);
			this.HpBarImg.color = Color.clear;
			this.HpImg.color = Color.clear;
			this.HpImg.transform.localScale = Vector3.one;
		}
		// The Spine hookup is deferred until Ani is assigned.
		base.StartCoroutine(this.WaitSke());
	}

	/// <summary>
	/// Resets the boss to OldPos, which Update records when the fight starts. HP and stats are not
	/// re-rolled here.
	/// </summary>
	public override void InitBoss()
	{
		base.CancelInvoke();
		base.StopAllCoroutines();
		this.transform.DOKill(false);
		this.transform.position = this.OldPos;
		this.Rigd = base.GetComponent<Rigidbody2D>();
		this.NoHit = false;
		this.IsMove = false;
		this.IsStopCam = false;
		this.IsSound = false;
		this.IsHited = false;
		this.TimeHited = 0f;
		this.IsTarget = false;
		this.Ani.skeleton.SetToSetupPose();
		this.Ani.ClearState();
	}

	private IEnumerator WaitSke()
	{
		// Waits until Ani is non-null, using Unity's object-to-bool conversion. Removing the
		// handler before adding it keeps a single subscription even if WaitSke runs on every Init.
		yield return new WaitUntil(() => this.Ani);
		this.Ani.skeleton.SetToSetupPose();
		this.Ani.ClearState();
		this.Ani.AnimationState.Event -= this.EventSkill;
		this.Ani.AnimationState.Event += this.EventSkill;
		yield break;
	}

	/// <summary>
	/// Routes Spine events. An "atk" event on crosshare1 to crosshare4 fires from muzzle 0 to 3,
	/// and on skill3 it spawns the burn bullet. The "start", "drop" and "end" events on the skill1
	/// animations drive punch phases 0, 1 and 2. The left animation moves the right hand and the
	/// right animation moves the left hand. Sound plays only once IsSound has been set in Update.
	/// </summary>
	private void EventSkill(TrackEntry trackEntry, Spine.Event e)
	{
		string eventName = e.Data.Name;
		if (eventName == "atk")
		{
			if (trackEntry.Animation.name == "crosshare1-atk-mix")
			{
				this.SpawnBullSkill2(0);
				if (this.IsSound)
				{
					SoundController.Ins.PlaySound(SoundController.Ins.b1skill1, 1f);
				}
			}
			else if (trackEntry.Animation.name == "crosshare2-atk-mix")
			{
				this.SpawnBullSkill2(1);
				if (this.IsSound)
				{
					SoundController.Ins.PlaySound(SoundController.Ins.b1skill1, 1f);
				}
			}
			else if (trackEntry.Animation.name == "crosshare3-atk-mix")
			{
				this.SpawnBullSkill2(2);
				if (this.IsSound)
				{
					SoundController.Ins.PlaySound(SoundController.Ins.b1skill1, 1f);
				}
			}
			else if (trackEntry.Animation.name == "crosshare4-atk-mix")
			{
				this.SpawnBullSkill2(3);
				if (this.IsSound)
				{
					SoundController.Ins.PlaySound(SoundController.Ins.b1skill1, 1f);
				}
			}
			else if (trackEntry.Animation.name == "skill3")
			{
				this.SpawnBullSkill3();
				if (this.IsSound)
				{
					SoundController.Ins.PlaySound(SoundController.Ins.b1skill1, 1f);
				}
			}
		}
		else if (eventName == "start")
		{
			if (trackEntry.Animation.name == "skill1-left-dev")
			{
				this.PunchRightSkill1(0);
			}
			else if (trackEntry.Animation.name == "skill1-right-dev")
			{
				this.PunchLeftSkill1(0);
			}
		}
		else if (eventName == "drop")
		{
			if (trackEntry.Animation.name == "skill1-left-dev")
			{
				this.PunchRightSkill1(1);
			}
			else if (trackEntry.Animation.name == "skill1-right-dev")
			{
				this.PunchLeftSkill1(1);
			}
		}
		else if (eventName == "end")
		{
			if (trackEntry.Animation.name == "skill1-left-dev")
			{
				this.PunchRightSkill1(2);
			}
			else if (trackEntry.Animation.name == "skill1-right-dev")
			{
				this.PunchLeftSkill1(2);
			}
		}
	}

	public override void Update()
	{
		if (this.IsDie)
		{
			return;
		}
		this.CheckBulletPlayer();
		// IsHited stays true until the TimeHited countdown reaches zero.
		if (this.TimeHited > 0f)
		{
			this.TimeHited -= Time.deltaTime;
		}
		else
		{
			this.IsHited = false;
		}
		// A cast with a zero direction works as an overlap test of the SizeX by SizeY box at
		// PosRay. The IsStopCam check makes the trigger fire once until Init or InitBoss clears
		// it.
		RaycastHit2D raycastHit2D = Physics2D.BoxCast(this.PosRay.position, new Vector2(this.SizeX, this.SizeY), 1f, Vector2.zero, 1f, this.LayerStopCam);
		if (raycastHit2D.collider != null && !this.IsStopCam)
		{
			this.OldPos = this.transform.position;
			MapManager.Ins.Boss = this;
			this.IsStopCam = true;
			this.IsSound = true;
			Camera.main.GetComponent<ProCamera2D>().enabled = false;
			this.IsTarget = true;
			// Sets the baseline that every skill compares the player's HP against.
			this.HpPlayerCache = PlayerCrl.Ins.Hp;
			CanvasController.Ins.ShowWarningBoss();
			// Pans the camera for 1 second and starts Skill1 only when the pan completes.
			// StopAllCoroutines just before ensures a single attack chain is running.
			Camera.main.transform.DOMove(new Vector3(base.transform.position.x, base.transform.position.y + 0.5f, -10f), 1f, false).SetEase(Ease.Linear).OnComplete(delegate
			{
				base.StopAllCoroutines();
				base.StartCoroutine(this.Skill1());
			});
		}
		if (!this.IsStopCam)
		{
			return;
		}
		// The burn has two phases. First it waits for a BullB1_3Skill3 bullet to overlap the 20 by
		// 2.15 box, then disables that bullet and lights the effect. After that, for 0.5 seconds,
		// TrapHit is called on every frame the player overlaps the same box, and then IsSkill3 is
		// cleared.
		if (this.IsSkill3)
		{
			if (!this.IsBurn)
			{
				RaycastHit2D hitBull = Physics2D.BoxCast(this.PosCheckSkill3.position, new Vector2(20f, 2.15f), 0f, Vector2.zero, 0f, this.LayerBullE);
				if (hitBull.collider != null && hitBull.collider.GetComponent<BullB1_3Skill3>())
				{
					this.IsBurn = true;
					this.EffSkill3.Play();
					hitBull.collider.gameObject.SetActive(false);
				}
			}
			else
			{
				this.TimeBurn += Time.deltaTime;
				if (this.TimeBurn < 0.5f)
				{
					if (Physics2D.BoxCast(this.PosCheckSkill3.position, new Vector2(20f, 2.15f), 0f, Vector2.zero, 0f, this.PlayerMask).collider != null)
					{
						PlayerCrl.Ins.TrapHit(this.Dmg3);
						return;
					}
				}
				else
				{
					this.IsSkill3 = false;
				}
			}
		}
	}

	/// <summary>
	/// Scales by remaining HP. With MaxHp 1000: Hp 800 gives 1, Hp 750 gives 1.2, and Hp 500 or
	/// lower gives 1.5.
	/// </summary>
	public float GetDeltaDmg()
	{
		float result;
		if (this.Hp > this.MaxHp * 75f / 100f)
		{
			result = 1f;
		}
		else if (this.Hp <= this.MaxHp * 75f / 100f && this.Hp > this.MaxHp * 50f / 100f)
		{
			result = 1.2f;
		}
		else
		{
			result = 1.5f;
		}
		return result;
	}

	/// <summary>
	/// Uses the same bands as GetDeltaDmg, but the lowest band gives 1.35.
	/// </summary>
	public float GetDeltaTimeAtk()
	{
		float result;
		if (this.Hp > this.MaxHp * 75f / 100f)
		{
			result = 1f;
		}
		else if (this.Hp <= this.MaxHp * 75f / 100f && this.Hp > this.MaxHp * 50f / 100f)
		{
			result = 1.2f;
		}
		else
		{
			result = 1.35f;
		}
		return result;
	}

	/// <summary>
	/// The punch plays on the side facing the player, then the boss idles for TimeAtk. CountStep1
	/// is shared with Skill4, which also increments it.
	/// </summary>
	private IEnumerator Skill1()
	{
		this.CountStep1++;
		this.IsMove = false;
		this.IsSkill = true;
		if (PlayerCrl.Ins.transform.position.x > base.transform.position.x)
		{
			this.PlayAnimation("skill1-left-dev", false);
		}
		else
		{
			this.PlayAnimation("skill1-right-dev", false);
		}
		yield return new WaitForSeconds(1.3f);
		this.IsSkill = false;
		this.PlayAnimation("idle", true);
		yield return new WaitForSeconds(this.TimeAtk);
		// A miss means the player lost less than one punch after Defend. Example: cache 100, Hp
		// 95, Dmg1 20, Defend 5 gives 5 < 15, so it counts as a miss. On the Skill2 branch the
		// baseline is not refreshed, so Skill2 also counts damage taken during this punch.
		if (this.HpPlayerCache - PlayerCrl.Ins.Hp < this.Dmg1 - PlayerCrl.Ins.Defend)
		{
			if (this.CountStep1 < 2)
			{
				base.StartCoroutine(this.Skill2());
			}
			else
			{
				this.HpPlayerCache = PlayerCrl.Ins.Hp;
				base.StartCoroutine(this.Skill3());
			}
		}
		else
		{
			this.HpPlayerCache = PlayerCrl.Ins.Hp;
			base.StartCoroutine(this.Skill4());
		}
		yield break;
	}

	/// <summary>
	/// Phase 0 stores the hand's rest position and fixes the target where the player stands now, so
	/// moving afterwards dodges the punch. Phase 1 thrusts the hand there. Phase 2 returns it.
	/// PlayerPos is shared with PunchRightSkill1.
	/// </summary>
	public void PunchLeftSkill1(int id)
	{
		if (id == 0)
		{
			this.OldPosLeftHand = this.LeftHand.transform.position;
			this.PlayerPos = PlayerCrl.Ins.transform.position;
			return;
		}
		if (id == 1)
		{
			// Override lets the tween move the bone. Phase 2 switches back to Follow so the
			// animation drives the hand again.
			this.LeftHand.mode = SkeletonUtilityBone.Mode.Override;
			// Atan2 gives the aim in degrees, and the 120 offset matches the hand sprite. Example:
			// a target straight to the right gives 0 + 120 = 120. The right hand uses 60.
			float angle = Mathf.Atan2(this.PlayerPos.y - this.LeftHand.transform.position.y, this.PlayerPos.x - this.LeftHand.transform.position.x) * 180f / Mathf.PI + 120f;
			this.LeftHand.transform.rotation = Quaternion.Euler(0f, 0f, angle);
			this.LeftHand.transform.DOMove(this.PlayerPos, 0.3f, false).SetEase(Ease.Linear).OnComplete(delegate
			{
				// Damage is checked only on arrival, with a radius-1 circle at PosCheckLeftHand.
				if (Physics2D.CircleCast(this.PosCheckLeftHand.position, 1f, Vector2.zero, 0f, this.PlayerMask).collider != null)
				{
					PlayerCrl.Ins.TrapHit(this.Dmg1);
				}
				Camera.main.transform.DOShakePosition(0.2f, 1f, 10, 90f, false);
			});
			return;
		}
		if (id == 2)
		{
			this.LeftHand.transform.DOMove(this.OldPosLeftHand, 0.3f, false).SetEase(Ease.Linear).OnComplete(delegate
			{
				this.LeftHand.mode = SkeletonUtilityBone.Mode.Follow;
			});
		}
	}

	public void PunchRightSkill1(int id)
	{
		if (id == 0)
		{
			this.OldPosRightHand = this.RightHand.transform.position;
			this.PlayerPos = PlayerCrl.Ins.transform.position;
			return;
		}
		if (id == 1)
		{
			this.RightHand.mode = SkeletonUtilityBone.Mode.Override;
			float angle = Mathf.Atan2(this.PlayerPos.y - this.RightHand.transform.position.y, this.PlayerPos.x - this.RightHand.transform.position.x) * 180f / Mathf.PI + 60f;
			this.RightHand.transform.rotation = Quaternion.Euler(0f, 0f, angle);
			this.RightHand.transform.DOMove(this.PlayerPos, 0.3f, false).SetEase(Ease.Linear).OnComplete(delegate
			{
				if (Physics2D.CircleCast(this.PosCheckRightHand.position, 1f, Vector2.zero, 0f, this.PlayerMask).collider != null)
				{
					PlayerCrl.Ins.TrapHit(this.Dmg1);
				}
				Camera.main.transform.DOShakePosition(0.2f, 1f, 10, 90f, false);
			});
			return;
		}
		if (id == 2)
		{
			this.RightHand.transform.DOMove(this.OldPosRightHand, 0.3f, false).SetEase(Ease.Linear).OnComplete(delegate
			{
				this.RightHand.mode = SkeletonUtilityBone.Mode.Follow;
			});
		}
	}

	/// <summary>
	/// Plays four crosshair animations on track 2, one second apart. Each one's atk event fires
	/// from LstPosBullSkill2 at the same index, so that list needs at least four entries.
	/// </summary>
	public IEnumerator Skill2()
	{
		this.IsMove = false;

		this.IsSkill = true;
		for (int i = 0; i < 4; i++)
		{
			this.Ani.state.SetAnimation(2, "crosshare" + (i + 1) + "-atk-mix", false);
			yield return new WaitForSeconds(1f);
		}
		this.IsSkill = false;
		yield return new WaitForSeconds(this.TimeAtk);
		// The baseline is not refreshed here. A miss leads to Skill3 and a hit leads to Skill4.
		if (this.HpPlayerCache - PlayerCrl.Ins.Hp < this.Dmg2 - PlayerCrl.Ins.Defend)
		{
			base.StartCoroutine(this.Skill3());
		}
		else
		{
			base.StartCoroutine(this.Skill4());
		}
		yield break;
	}

	public void SpawnBullSkill2(int id)
	{
		// Aims each bullet from its muzzle toward the player's current position.
		PoolManager.Ins.CreatBullE(25, this.LstPosBullSkill2[id].position, BasicMethod.GetAngle(this.LstPosBullSkill2[id].gameObject, PlayerCrl.Ins.gameObject, 0f), this.Dmg2, 0, 0f, default(Vector3));
	}

	/// <summary>
	/// Arms the burn logic in Update by setting IsSkill3 and clearing IsBurn and TimeBurn.
	/// </summary>
	public IEnumerator Skill3()
	{
		this.CountStep3++;
		this.IsSkill = true;
		this.IsSkill3 = true;
		this.IsBurn = false;
		this.TimeBurn = 0f;
		this.PlayAnimation("skill3", false);
		yield return new WaitForSeconds(2f);
		this.IsSkill = false;
		this.PlayAnimation("idle", true);
		yield return new WaitForSeconds(this.TimeAtk);
		// A hit, or a second consecutive miss counted by CountStep3, refreshes the baseline and
		// then picks Skill1 or Skill2 with equal odds.
		if (this.HpPlayerCache - PlayerCrl.Ins.Hp < this.Dmg3 - PlayerCrl.Ins.Defend)
		{
			if (this.CountStep3 < 2)
			{
				base.StartCoroutine(this.Skill4());
			}
			else
			{
				this.HpPlayerCache = PlayerCrl.Ins.Hp;
				if (UnityEngine.Random.Range(0, 2) == 0)
				{
					base.StartCoroutine(this.Skill1());
				}
				else
				{
					base.StartCoroutine(this.Skill2());
				}
			}
		}
		else
		{
			this.HpPlayerCache = PlayerCrl.Ins.Hp;
			if (UnityEngine.Random.Range(0, 2) == 0)
			{
				base.StartCoroutine(this.Skill1());
			}
			else
			{
				base.StartCoroutine(this.Skill2());
			}
		}
		yield break;
	}

	public void SpawnBullSkill3()
	{
		// Spawns at the boss's own position, rotated 90 degrees.
		PoolManager.Ins.CreatBullE(26, this.transform.position, Quaternion.Euler(0f, 0f, 90f), this.Dmg3, 0, 0f, default(Vector3));
	}

	public IEnumerator Skill4()
	{
		// Increments CountStep1, not a separate counter, so Skill4 advances the same count Skill1
		// checks.
		this.CountStep1++;
		this.IsMove = false;

		this.IsSkill = true;
		this.PlayAnimation("skill4", false);
		yield return new WaitForSeconds(1.5f);
		// Effects start 1.5 seconds into the animation. Damage is checked once, 0.5 seconds later,
		// in a 12 by 2.15 box.
		for (int i = 0; i < this.LstEffSkill4.Count; i++)
		{
			this.LstEffSkill4[i].Play();
		}
		yield return new WaitForSeconds(0.5f);
		RaycastHit2D raycastHit2D = Physics2D.BoxCast(this.PosCheckSkill4.position, new Vector2(12f, 2.15f), 0f, Vector2.zero, 0f, this.PlayerMask);
		if (raycastHit2D.collider != null)
		{
			PlayerCrl.Ins.TrapHit(this.Dmg4);
		}
		yield return new WaitForSeconds(2f);
		this.IsSkill = false;
		this.PlayAnimation("idle", true);
		yield return new WaitForSeconds(this.TimeAtk);
		// Integer Random.Range(0, 3) adds 0, 1 or 2 seconds.
		yield return new WaitForSeconds((float)UnityEngine.Random.Range(0, 3));
		// A first miss returns to Skill1. Every other outcome refreshes the baseline and goes to
		// Skill2.
		if (this.HpPlayerCache - PlayerCrl.Ins.Hp < this.Dmg4 - PlayerCrl.Ins.Defend)
		{
			if (this.CountStep1 < 2)
			{
				base.StartCoroutine(this.Skill1());
			}
			else
			{
				this.HpPlayerCache = PlayerCrl.Ins.Hp;
				base.StartCoroutine(this.Skill2());
			}
		}
		else
		{
			this.HpPlayerCache = PlayerCrl.Ins.Hp;
			base.StartCoroutine(this.Skill2());
		}
		yield break;
	}

	/// <summary>
	/// NoHit stays true for about 0.2 seconds. A call made while it is already true changes
	/// nothing.
	/// </summary>
	public override IEnumerator StartNoHit()
	{
		if (!this.NoHit)
		{
			this.NoHit = true;
			yield return new WaitForSeconds(0.1f);
			yield return new WaitForSeconds(0.1f);
			this.NoHit = false;
		}
		yield break;
	}

	public override void Die()
	{
		UnityEngine.Object.Instantiate<GameObject>(PoolManager.Ins.TxtExp, this.transform.position + new Vector3(0f, 1f), this.transform.rotation).GetComponent<TextMesh>().text = this.Exp.ToString();
		MapManager.Ins.Boss = null;
		this.IsDie = true;
		base.CancelInvoke();
		int mode = PlayerPrefs.GetInt("Mode", 1);
		// Mode 1 drops rewards. Mode 2 always drops a boss-pass item if this map isn't passed yet.
		// Otherwise it drops one with odds of 50 in 100, or shows the win screen after 1.6
		// seconds.
		if (mode == 1)
		{
			this.DropItem();
			this.DropMaterial();
		}
		else if (mode == 2)
		{
			int idMap = PlayerPrefs.GetInt("Idmap", 0);
			if (!DataController.Ins.LstLvBossPP[idMap].IsPass)
			{
				PoolManager.Ins.CreatItemNew((int)ItemType.BossPass, Camera.main.transform.position);
			}
			else if (UnityEngine.Random.Range(0, 100) < 50)
			{
				PoolManager.Ins.CreatItemNew((int)ItemType.BossPass, Camera.main.transform.position);
			}
			else
			{
				base.Invoke("ShowWin", 1.6f);
			}
		}
		// Ends the attack chain, and CamOn hands the camera back after 1.6 seconds.
		base.StopAllCoroutines();
		this.PlayAnimation("die", false);
		base.Invoke("CamOn", 1.6f);
		this.CheckGunKill();
		SoundController.Ins.PlaySound(SoundController.Ins.b1die, 1f);
	}

	public void ShowWin()
	{
		CanvasController.Ins.ShowWin();
	}

	public void CamOn()
	{
		// Restores the ProCamera2D that Update disabled when the fight began.
		Camera.main.GetComponent<ProCamera2D>().ResetMovement();
		Camera.main.GetComponent<ProCamera2D>().enabled = true;
		this.isCamOn = true;
	}

	public override void OnDrawGizmosSelected()
	{
		if (!this.ShowGiz)
		{
			return;
		}
		Gizmos.color = Color.yellow;
		// Draws the trigger box that Update casts at PosRay.
		Gizmos.DrawWireCube(this.PosRay.position, new Vector3(this.SizeX, this.SizeY));
		Gizmos.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		Gizmos.DrawSphere(this.PosRay.position, this.Rad);
	}

	/// <summary>
	/// Leaves the skeleton in its setup pose for the next activation.
	/// </summary>
	private void OnDisable()
	{
		this.Ani.skeleton.SetToSetupPose();
		this.Ani.ClearState();
	}

	public bool IsMove;

	public bool IsLeft;

	public bool IsFast;

	/// <summary>
	/// The layer whose overlap at PosRay starts the fight.
	/// </summary>
	public LayerMask LayerStopCam;

	/// <summary>
	/// The layer searched for the Skill3 burn bullet.
	/// </summary>
	public LayerMask LayerBullE;

	/// <summary>
	/// Set when the fight starts. Update skips all combat logic while it is false.
	/// </summary>
	public bool IsStopCam;

	public bool IsSound;

	public bool IsTarget;

	/// <summary>
	/// The player's HP at the last refresh. Each skill subtracts the current HP from it to judge
	/// hits.
	/// </summary>
	public float HpPlayerCache;

	/// <summary>
	/// Position recorded at the fight's start, restored by InitBoss.
	/// </summary>
	public Vector3 OldPos;

	/// <summary>
	/// Idle pause after each skill, set to 3 by Init.
	/// </summary>
	public float TimeAtk;

	public float Dmg1;

	public float Dmg2;

	public float Dmg3;

	public float Dmg4;

	public Transform PosSkill2;

	public Transform PosSkill3;

	public bool IsMoveFast;

	public bool IsJoinLeft;

	public bool IsSkill;

	public bool IsSkill3;

	public bool IsBurn;

	/// <summary>
	/// Seconds elapsed in the burn phase, compared against 0.5 in Update.
	/// </summary>
	public float TimeBurn;

	/// <summary>
	/// Incremented by Skill1 and Skill4, and read by both.
	/// </summary>
	public int CountStep1;

	public SkeletonUtilityBone RightHand;

	public SkeletonUtilityBone LeftHand;

	/// <summary>
	/// Punch target fixed in phase 0 and used by both hands.
	/// </summary>
	public Vector3 PlayerPos;

	public Vector3 OldPosLeftHand;

	public Vector3 OldPosRightHand;

	public Transform PosCheckRightHand;

	public Transform PosCheckLeftHand;

	/// <summary>
	/// Muzzles indexed 0 to 3 by the crosshair events.
	/// </summary>
	public List<Transform> LstPosBullSkill2;

	/// <summary>
	/// Incremented on each Skill3 run, and read by it to decide the next skill.
	/// </summary>
	public int CountStep3;

	public Transform PosCheckSkill3;

	public ParticleSystem EffSkill3;

	public Transform PosCheckSkill4;

	public List<ParticleSystem> LstEffSkill4;

	private bool isCamOn;
}

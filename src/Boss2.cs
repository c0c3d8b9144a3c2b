/*
 * Runs a staged boss fight. Init rolls a level index from saved preferences and loads HP, damage,
 * speed and exp from that row of LstDataB2. Update waits until a box at PosRay overlaps
 * LayerStopCam, then freezes the follow camera, pans to the boss and starts the Action intro. The
 * skill coroutines chain in a loop: Skill1 → Skill2 → Skill3 (below 75% HP) → Skill4 (below 50%
 * HP) → Skill1, and each pauses for TimeAtk divided by an HP-based factor. Spine animation events
 * reach EventSkill, which spawns the projectiles and minions and switches the lasers.
 * BullPlayerHit lowers HP and swaps armour art; at zero, Die drops rewards and CamOn hands the
 * camera back six seconds later.
 */
using DG.Tweening;
using System.Collections;

using UnityEngine;

public class Boss2 : ParentEnemy
{
	public LayerMask LayerStopCam;
	public bool IsStopCam;
	public bool IsSound;
	public float HpPlayerCache;
	public int IdHp;
	public float TimeAtk;
	public float Dmg1;
	public float Dmg2;
	public float Dmg3;
	public float Dmg4;

	public Transform PosSkill1;
	public Transform PosSkill2;
	public Transform PosSkill3;

	public LaserBoss2 Laser1;
	public LaserBoss2 Laser2;

	public bool IsAction;

	private bool isCamOn;

	/// <summary>
	/// Runs on every activation: it ends any skill loop or intro left over from a previous life and
	/// hides both lasers. IsAction stays false until the intro finishes.
	/// </summary>
	public override void OnEnable()
	{
		StopAllCoroutines();
		Laser1.gameObject.SetActive(false);
		Laser2.gameObject.SetActive(false);

		IsAction = false;
	}

	public override void Init()
	{
		// Clears pending Invoke calls such as CamOn or ShowWin, running coroutines and transform
		// tweens, so a reused instance starts with no leftover timers.
		CancelInvoke();
		StopAllCoroutines();
		transform.DOKill();

		TimeAtk = 3f;

		IsDie = false;
		Rigd = GetComponent<Rigidbody2D>();

		BGController.Instance.Check.Add(transform);

		// Only mode 1 and mode 2 assign lve here; any other mode value leaves lve unchanged from
		// before.
		int mode = PlayerPrefs.GetInt("Mode", 1);
		if (mode == 1)
		{
			int idMap = PlayerPrefs.GetInt("Idmap", 0);
			if (idMap == 0)
			{
				LvMin = DataController.Ins.LstLevelInfo[0].LvEMin;
				LvMax = DataController.Ins.LstLevelInfo[0].LvEMax;
			}
			else
			{
				LvMin = DataController.Ins.LstLevelInfo[idMap].LvEMin;
				LvMax = DataController.Ins.LstLevelInfo[idMap].LvEMax;
			}

			// The int overload of Random.Range excludes its upper bound, so the roll covers
			// LvMin..LvMax inclusive, and subtracting 1 makes it zero-based. Example: LvMin 2,
			// LvMax 4 gives 1, 2 or 3. Difficulty then adds 3 or 6, and the result must still be a
			// valid index into LstDataB2.
			lve = Random.Range(LvMin, LvMax + 1) - 1;

			int dif = PlayerPrefs.GetInt("Difficult", 0);

			if (dif == 1)
			{
				lve += 3;
			}
			else if (dif == 2)
			{
				lve += 6;
			}
		}
		else if (mode == 2)
		{
			// Gives 7, 8 or 9, because the upper bound is excluded.
			lve = UnityEngine.Random.Range(7, 10);
		}

		MaxHp = DataController.Ins.LstDataB2[lve].HP;
		Hp = MaxHp;
		NoHit = false;

		// The handler is removed before it is added, so calling Init again never subscribes
		// EventSkill twice and skill events never fire double spawns.
		Ani.AnimationState.Event -= EventSkill;
		Ani.AnimationState.Event += EventSkill;

		IsStopCam = false;
		IsSound = false;

		Dmg1 = DataController.Ins.LstDataB2[lve].Damage1;
		Dmg2 = DataController.Ins.LstDataB2[lve].Damage2;
		Dmg3 = DataController.Ins.LstDataB2[lve].Damage3;
		Dmg4 = DataController.Ins.LstDataB2[lve].Damage4;
		DmgE = DataController.Ins.LstDataB2[lve].Damage1;
		Speed = DataController.Ins.LstDataB2[lve].Speed * 0.67f;
		Cooldown = DataController.Ins.LstDataB2[lve].Cooldown;
		Exp = DataController.Ins.LstDataB2[lve].Exp;

		IsHited = false;
		TimeHited = 0;

		if (HpBarImg != null)
		{
			HpBarImg.DOKill();
			HpImg.DOKill();

			// The bar and fill start fully transparent, with the fill back at full scale.
			HpBarImg.color = Color.clear;
			HpImg.color = Color.clear;
			HpImg.transform.localScale = Vector3.one;
		}

		IdHp = 1;

		// The skeleton reset is deferred to a coroutine that waits until Ani exists.
		StartCoroutine(WaitSke());
	}

	public override void InitBoss()
	{
		CancelInvoke();
		StopAllCoroutines();
		transform.DOKill();

		Rigd = GetComponent<Rigidbody2D>();

		NoHit = false;
		IsStopCam = false;
		IsSound = false;

		IsHited = false;
		TimeHited = 0;

		Ani.skeleton.SetToSetupPose();
		Ani.ClearState();
	}

	private IEnumerator WaitSke()
	{
		// Uses Unity's implicit bool conversion on the component, so it resumes once Ani is
		// non-null. It then restores the intact head and armour attachments that hits and low HP
		// swap out.
		yield return new WaitUntil(() => Ani);
		Ani.skeleton.SetToSetupPose();
		Ani.ClearState();
		Ani.Skeleton.SetAttachment("head", "head");
		Ani.Skeleton.SetAttachment("amorup", "amorup");
		Ani.Skeleton.SetAttachment("Giap", "Giap");
	}

	/// <summary>
	/// Spine calls this for every event on the boss animation. The event name and the current
	/// animation's name together decide what spawns. The skill1 sound is gated by IsSound, which
	/// only turns true once the camera has locked onto the boss.
	/// </summary>
	private void EventSkill(Spine.TrackEntry trackEntry, Spine.Event e)
	{
		if (e.Data.Name == "atk")
		{
			if (trackEntry.Animation.name == "skill1")
			{
				StartCoroutine(SpawnBullSkill1());

				if (IsSound)
				{
					SoundController.Ins.PlaySound(SoundController.Ins.b1skill1, 1);
				}
			}
			else if (trackEntry.Animation.name == "skill2")
			{
				SpawnEnemySkill2();
				SoundController.Ins.PlaySound(SoundController.Ins.b1skill2, 1);
			}
			else if (trackEntry.Animation.name == "skill3")
			{
				SpawnBullSkill3();
				SoundController.Ins.PlaySound(SoundController.Ins.b1skill3, 1);
			}
		}
		else if (e.Data.Name == "start")
		{
			if (trackEntry.Animation.name == "skill4")
			{
				// Both lasers turn on at the "start" event of skill4 and carry Dmg4, without the
				// HP damage factor. The "end" event below turns them off again.
				Laser1.gameObject.SetActive(true);
				Laser2.gameObject.SetActive(true);

				Laser1.laserDamage = Dmg4;
				Laser2.laserDamage = Dmg4;
			}
		}
		else if (e.Data.Name == "end")
		{
			if (trackEntry.Animation.name == "skill4")
			{
				Laser1.gameObject.SetActive(false);
				Laser2.gameObject.SetActive(false);
			}
		}
	}

	public override void Update()
	{
		if (IsDie)
		{
			return;
		}

		// Player bullets are only checked after the intro has finished.
		if (IsAction)
		{
			CheckBulletPlayer();
		}

		if (TimeHited > 0)
		{
			TimeHited -= Time.deltaTime;
		}
		else
		{
			IsHited = false;
		}

		// A zero direction with distance 1 makes this act as an overlap test of a SizeX by SizeY
		// box, tilted 1 degree, at PosRay.
		var hit = Physics2D.BoxCast(PosRay.position, new Vector2(SizeX, SizeY), 1f, Vector2.zero, 1f, LayerStopCam);

		if (hit.collider != null)
		{
			// IsStopCam makes the trigger fire once per Init. It stops the follow camera, stores
			// the player's current HP in HpPlayerCache and shows the warning.
			if (IsStopCam == false)
			{
				MapManager.Ins.Boss = this;
				IsStopCam = true;
				IsSound = true;

				UnityEngine.Camera.main.GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2D>().enabled = false;
				HpPlayerCache = PlayerCrl.Ins.Hp;

				CanvasController.Ins.ShowWarningBoss();

				// Pans the camera over 0.5 s to 2 units above the boss at z = -10. Only when the
				// pan completes does the fight begin, after clearing any running coroutines.
				UnityEngine.Camera.main.transform.DOMove(new Vector3(transform.position.x, transform.position.y + 2, -10),
					0.5f)
					.SetEase(Ease.Linear)
					.OnComplete(() =>
					{
						StopAllCoroutines();
						StartCoroutine(Action());
					});
			}
		}
	}

	/// <summary>
	/// Plays the intro, waiting 3.733 s and then 1.333 s for the two appear clips. It then sets
	/// IsAction and starts the skill loop.
	/// </summary>
	private IEnumerator Action()
	{

		PlayAnimation("appear-loop");

		yield return new WaitForSeconds(3.733f);

		PlayAnimation("appear-end");

		yield return new WaitForSeconds(1.333f);

		PlayAnimation("idle");
		IsAction = true;
		StartCoroutine(Skill1());
	}

	/// <summary>
	/// Damage multiplier by HP band. Example with MaxHp 1000: Hp 760 gives 1; Hp 750 or 600 gives
	/// 1.2 (at most 75% and above 50%); Hp 500 or less gives 1.5.
	/// </summary>
	public float GetDeltaDmg()
	{
		float hesodmg = 1;
		if (Hp > MaxHp * 75f / 100f)
		{
			hesodmg = 1;
		}
		else if (Hp <= MaxHp * 75f / 100f && Hp > MaxHp * 50f / 100f)
		{
			hesodmg = 1.2f;
		}
		else
		{
			hesodmg = 1.5f;
		}

		return hesodmg;
	}

	/// <summary>
	/// Same HP bands as GetDeltaDmg, with 1.35 in the lowest band. Callers divide TimeAtk by this,
	/// so with TimeAtk 3 the pause shrinks from 3 s to 2.5 s, then to about 2.22 s.
	/// </summary>
	public float GetDeltaTimeAtk()
	{
		float hesoTimeAtk = 1;
		if (Hp > MaxHp * 75f / 100f)
		{
			hesoTimeAtk = 1f;
		}
		else if (Hp <= MaxHp * 75f / 100f && Hp > MaxHp * 50f / 100f)
		{
			hesoTimeAtk = 1.2f;
		}
		else
		{
			hesoTimeAtk = 1.35f;
		}

		return hesoTimeAtk;
	}
	private IEnumerator Skill1()
	{
		// The factor is sampled once at the start, so damage taken during the skill does not
		// shorten this cycle's pause.
		float deltaTimeAtk = GetDeltaTimeAtk();

		PlayAnimation("skill1");

		// 3.1 s covers the skill1 clip, whose "atk" event does the actual spawning through
		// EventSkill.
		yield return new WaitForSeconds(3.1f);

		PlayAnimation("idle", true);

		yield return new WaitForSeconds(TimeAtk / deltaTimeAtk);

		StartCoroutine(Skill2());
	}

	/// <summary>
	/// Spawns five bullets at x offsets -4, -2, 0, 2 and 4 from PosSkill1, one per yield, so they
	/// appear over successive frames. The damage factor is read once before the first spawn.
	/// </summary>
	private IEnumerator SpawnBullSkill1()
	{
		float deltaDmg = GetDeltaDmg();

		for (int i = 0; i < 5; i++)
		{
			PoolManager.Ins.CreatBullE(19, PosSkill1.position + new Vector3(-4 + i * 2, 0), Quaternion.Euler(0, 0, 0), Dmg1 * deltaDmg);
			yield return new WaitForSeconds(0f);
		}
	}

	public IEnumerator Skill2()
	{
		float deltaTimeAtk = GetDeltaTimeAtk();

		PlayAnimation("skill2");

		yield return new WaitForSeconds(2.167f);

		PlayAnimation("idle", true);

		yield return new WaitForSeconds(TimeAtk / deltaTimeAtk);

		// A strict comparison: at exactly 75% HP the loop still returns to Skill1, although
		// GetDeltaTimeAtk already gives 1.2 there.
		if (Hp < MaxHp * 75f / 100f)
		{
			StartCoroutine(Skill3());
		}
		else
		{
			StartCoroutine(Skill1());
		}
	}

	public void SpawnEnemySkill2()
	{
		// Yields 0 or 1, choosing prefab E1 with group GEnemies[0] or prefab E2 with group
		// GEnemies[1]. The float roll places the minion between -1.5 and 2 units along x from
		// PosSkill1.
		int id = Random.Range(0, 2);

		GameObject enemy = null;

		if (id == 0)
		{
			enemy = Resources.Load("Enemy/E1") as GameObject;

			MapManager.Ins.GetEnemy(enemy, MapManager.Ins.GEnemies[0], PosSkill1.position + new Vector3(Random.Range(-1.5f, 2), 0));
		}
		else
		{
			enemy = Resources.Load("Enemy/E2") as GameObject;

			MapManager.Ins.GetEnemy(enemy, MapManager.Ins.GEnemies[1], PosSkill1.position + new Vector3(Random.Range(-1.5f, 2), 0));
		}
	}

	public IEnumerator Skill3()
	{
		float deltaTimeAtk = GetDeltaTimeAtk();

		PlayAnimation("skill3");

		yield return new WaitForSeconds(2.333f);

		PlayAnimation("idle", true);

		yield return new WaitForSeconds(TimeAtk / deltaTimeAtk);

		// Skill4 is only reached below half HP; otherwise the loop restarts at Skill1.
		if (Hp < MaxHp * 50f / 100f)
		{
			StartCoroutine(Skill4());
		}
		else
		{
			StartCoroutine(Skill1());
		}
	}

	public void SpawnBullSkill3()
	{
		float deltaDmg = GetDeltaDmg();

		// Spawns a single bullet at PosSkill1 carrying Dmg3 times the current HP factor.
		PoolManager.Ins.CreatBullE(20, PosSkill1.position, Quaternion.Euler(0, 0, 0), Dmg3 * deltaDmg);
	}

	public IEnumerator Skill4()
	{
		float deltaTimeAtk = GetDeltaTimeAtk();

		PlayAnimation("skill4");

		// The 6 s wait spans the skill4 clip, during which the "start" and "end" events switch the
		// lasers.
		yield return new WaitForSeconds(6f);

		PlayAnimation("idle", true);

		yield return new WaitForSeconds(TimeAtk / deltaTimeAtk);

		StartCoroutine(Skill1());
	}

	/// <summary>
	/// Hits after death are ignored. HP is clamped at 0 before the bar is redrawn.
	/// </summary>
	public override void BullPlayerHit(float dmg)
	{
		if (IsDie)
		{
			return;
		}

		Hp -= dmg;
		if (Hp <= 0)
		{
			Hp = 0;
		}
		SetHpBar();

		if (Hp <= 0)
		{
			// Both flags are set before Die runs; Die also sets IsDie itself.
			IsDieGun = true;
			IsDie = true;
			Die();
		}
		else
		{
			// While still alive, each hit starts the head flash and rechecks the armour art.
			StartCoroutine(StartNoHit());
			CheckHp();
		}
	}

	/// <summary>
	/// Above half HP it writes the intact armour back, so the art follows the current HP either
	/// way.
	/// </summary>
	public void CheckHp()
	{
		if (Hp <= MaxHp * 50f / 100f)

		{
			Ani.Skeleton.SetAttachment("amorup", "amordestr");
			Ani.Skeleton.SetAttachment("Giap", "1des");
		}
		else
		{
			Ani.Skeleton.SetAttachment("amorup", "amorup");
			Ani.Skeleton.SetAttachment("Giap", "Giap");
		}
	}

	/// <summary>
	/// NoHit blocks overlapping flashes. The head shows its hit variant for 0.1 s, returns to the
	/// normal or destroyed head depending on HP, and new flashes are refused for another 0.1 s.
	/// </summary>
	public override IEnumerator StartNoHit()
	{
		if (NoHit == false)
		{
			NoHit = true;
			if (Hp <= MaxHp * 50f / 100f)
			{
				Ani.Skeleton.SetAttachment("head", "headdestr2");
			}
			else
			{
				Ani.Skeleton.SetAttachment("head", "head2");
			}

			yield return new WaitForSeconds(0.1f);

			if (Hp <= MaxHp * 50f / 100f)
			{
				Ani.Skeleton.SetAttachment("head", "headdestr");
			}
			else
			{
				Ani.Skeleton.SetAttachment("head", "head");
			}

			yield return new WaitForSeconds(0.1f);
			NoHit = false;
		}
	}

	public override void Die()
	{
		// Adds one to the saved DailyKillB counter and floats the exp value one unit above the
		// boss.
		PlayerPrefs.SetInt("DailyKillB", PlayerPrefs.GetInt("DailyKillB", 0) + 1);
		Instantiate(PoolManager.Ins.TxtExp, transform.position + new Vector3(0, 1), transform.rotation)
			.GetComponent<TextMesh>().text = Exp.ToString();

		// Clearing MapManager.Ins.Boss detaches this boss there before any rewards are handled.
		MapManager.Ins.Boss = null;

		IsDie = true;

		CancelInvoke();
		int mode = PlayerPrefs.GetInt("Mode", 1);

		if (mode == 1)
		{
			DropItem();
			DropMaterial();
		}
		else if (mode == 2)
		{
			int idMap = PlayerPrefs.GetInt("Idmap", 0);
			// In mode 2, a map whose LstLvBossPP entry is not passed always drops a BossPass item
			// at the camera. Otherwise Random.Range(0, 100) < 50 holds for 50 of its 100 values,
			// so the item drops half the time and ShowWin follows after 1.6 s in the other half.
			if (DataController.Ins.LstLvBossPP[idMap].IsPass == false)
			{
				PoolManager.Ins.CreatItemNew((int)ItemType.BossPass, Camera.main.transform.position);
			}
			else
			{
				if (Random.Range(0, 100) < 50)
				{
					PoolManager.Ins.CreatItemNew((int)ItemType.BossPass, Camera.main.transform.position);
				}
				else
				{
					Invoke("ShowWin", 1.6f);
				}
			}
		}

		// Ends the skill loop. The lasers are hidden by hand below because stopping coroutines
		// does not touch them and death can come in the middle of skill4.
		StopAllCoroutines();

		Laser1.gameObject.SetActive(false);
		Laser2.gameObject.SetActive(false);

		PlayAnimation("die");

		// The camera stays frozen during the die animation and is handed back after 6 s.
		Invoke("CamOn", 6f);

		CheckGunKill();

		// Calls EffDie on every child of both minion groups, which covers the minions spawned by
		// skill2.
		for (int i = 0; i < MapManager.Ins.GEnemies[0].childCount; i++)
		{
			MapManager.Ins.GEnemies[0].GetChild(i).GetComponent<ParentEnemy>().EffDie();
		}
		for (int i = 0; i < MapManager.Ins.GEnemies[1].childCount; i++)
		{
			MapManager.Ins.GEnemies[1].GetChild(i).GetComponent<ParentEnemy>().EffDie();
		}

		SoundController.Ins.PlaySound(SoundController.Ins.b1die, 1f);
	}

	public void ShowWin()
	{
		CanvasController.Ins.ShowWin();
	}
	/// <summary>
	/// Resets and re-enables the follow camera, marks the player as winning, resets the controls
	/// and input, and shows the win screen.
	/// </summary>
	public void CamOn()
	{
		UnityEngine.Camera.main.GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2D>().ResetMovement();
		UnityEngine.Camera.main.GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2D>().enabled = true;

		isCamOn = true;

		PlayerCrl.Ins.IsWin = true;
		CanvasController.Ins.ResetBtnControl();
		PlayerInput.Ins.ResetInput();

		PlayAnimation(PlayerConstant.AnimIdle, true);

		CanvasController.Ins.ShowWin();
	}

	/// <summary>
	/// Draws the same box that Update casts and a sphere of radius Rad, but only when ShowGiz is
	/// set.
	/// </summary>
	public override void OnDrawGizmosSelected()
	{
		if (ShowGiz == false)
		{
			return;
		}
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireCube(PosRay.position, new Vector3(SizeX, SizeY));

		Gizmos.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		Gizmos.DrawSphere(PosRay.position, Rad);
	}

	/// <summary>
	/// Returns the skeleton to its setup pose so the next activation does not start mid-animation.
	/// </summary>
	private void OnDisable()
	{
		Ani.skeleton.SetToSetupPose();
		Ani.ClearState();
	}
}

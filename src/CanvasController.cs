/*
 * Runs the in-game HUD as a singleton: Awake publishes the instance, and OnEnable records each
 * control button's rest position before ResetCanvas redraws the hero level and exp, avatar, coins,
 * health bar and timer. On-screen buttons report a press with id 0 (tinted ColorPress and moved 10
 * units down) and a release with any other id (restored to white and the recorded position).
 * ImgPlayerHit flashes once on a hit, or pulses without end while health is at or below 25%.
 * Result, pause and shop screens are spawned from Resources prefabs, and pause, continue and the
 * mini shop set Time.timeScale to 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;
using DG.Tweening;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.UI;

public class CanvasController : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so other scripts can reach the HUD only after this object has awoken.
	/// </summary>
	public static CanvasController Ins;

	/// <summary>
	/// Turned on and off by BtnAutoFire and cleared by both reset methods.
	/// </summary>
	public bool IsAutoFire;

	public Image BtnAutoImg;

	public Image AutoImg;

	public Image HpPlayerImg;

	public Text TxtCoinNum;

	public GameObject NumBull;

	public GameObject NumBullInfinity;

	public Text TxtNumBull;

	public List<Sprite> LstPicGun;

	public List<Sprite> LstPicGun2;

	public Text TxtNade;

	public Color ColorPress;

	public List<Sprite> LstImgGunSlot;

	public Image BtnSlotImg;

	public Image GunSlotImg;

	public Image BtnUpImg;

	public Image BtnLeftImg;

	public Image BtnRightImg;

	/// <summary>
	/// Rest positions captured in OnEnable; the press handlers and ResetBtnControl move the buttons
	/// relative to or back to these values.
	/// </summary>
	public Vector3 BtnUpOldPos;

	public Vector3 BtnLeftOldPos;

	public Vector3 BtnRightOldPos;

	public Image BtnShootImg;

	public Image BtnJumpImg;

	public Image BtnSwapImg;

	public Image BtnBombImg;

	public Vector3 BtnShootOldPos;

	public Vector3 BtnJumpOldPos;

	public Vector3 BtnSwapOldPos;

	public Vector3 BtnBombOldPos;

	public Text TxtTime;

	/// <summary>
	/// Elapsed play time in whole seconds; ResetCanvas sets it to -1 so the first timer tick shows
	/// 00:00.
	/// </summary>
	public float Seconds;

	public Image ImgPlayerHit;

	/// <summary>
	/// True while a single hit flash is running, so more hits in that window don't restart it.
	/// </summary>
	public bool IsHit;

	public Image AvaHero;

	public List<Sprite> LstAvaHero;

	public GameObject WarningBoss;

	public RawImage WarningBoss1;

	public RawImage WarningBoss2;

	public Text TxtLevelHero;

	public Text TxtExp;

	public GameObject HandTutorial;

	public GameObject HandTutorial2;

	public Button BtnPause;

	public Button BtnFire;

	public Button BtnJump;

	public Button BtnSwap;

	public Button BtnBomb;

	public ETCButton BtnUp;

	public ETCButton BtnRight;

	public ETCButton BtnLeft;

	public Text TxtExcellent;

	public GameObject BtnSkipTut1;

	public GameObject PopupRewardBoss;

	public GameObject PanelHack;

	/// <summary>
	/// Fills in the level and exp text from the hero list chosen by IdPlayer (0 or 1). Each entry
	/// whose Exp threshold the player's exp reaches overwrites level, so the last such entry in
	/// list order wins. Example: thresholds 0, 100, 200 with levels 1, 2, 3 and exp 150 give "2"
	/// and "150/200", since list[2] is read. The shown text keeps the raw Level, while the index
	/// used for TxtExp is capped at 49.
	/// </summary>
	public void SetInfo()
	{
		int idPlayer = PlayerPrefs.GetInt("IdPlayer");
		List<PlayerData> list = new List<PlayerData>();
		switch (idPlayer)
		{
		case 0:
			list = DataController.Ins.LstHero1Data;
			break;
		case 1:
			list = DataController.Ins.LstHero2Data;
			break;
		}
		float exp = DataController.Ins.LstPlayersPP[idPlayer].Exp;
		int level = 0;
		for (int i = 0; i < list.Count; i++)
		{
			if (exp > 0f)
			{
				if (exp >= (float)list[i].Exp)
				{
					level = list[i].Level;
					if (level > 49)
					{
						level = 49;
					}
					TxtLevelHero.text = list[i].Level.ToString();
				}
			}
			else
			{
				// With no exp, level stays 0 and the text shows 1, so TxtExp reads list[0].Exp.
				TxtLevelHero.text = "1";
			}
		}
		TxtExp.text = (int)exp + "/" + list[level].Exp;
	}

	public void Awake()
	{
		Ins = this;
	}

	private void OnEnable()
	{
		BtnUpOldPos = BtnUpImg.transform.localPosition;
		BtnLeftOldPos = BtnLeftImg.transform.localPosition;
		BtnRightOldPos = BtnRightImg.transform.localPosition;
		BtnShootOldPos = BtnShootImg.transform.localPosition;
		BtnJumpOldPos = BtnJumpImg.transform.localPosition;
		BtnSwapOldPos = BtnSwapImg.transform.localPosition;
		BtnBombOldPos = BtnBombImg.transform.localPosition;
		ResetCanvas();
		if (PlayerPrefs.GetInt("Tutorial", 1) == 1)
		{
			Tutorial.Ins.Tut1Step2();
		}
	}

	private void Update()
	{
		// The two warning strips scroll in opposite directions at 0.2 UV units per second, one
		// full texture width every 5 seconds.
		WarningBoss1.uvRect = new Rect(WarningBoss1.uvRect.x + Time.deltaTime / 5f, 0f, 1f, 1f);
		WarningBoss2.uvRect = new Rect(WarningBoss2.uvRect.x - Time.deltaTime / 5f, 0f, 1f, 1f);
	}

	/// <summary>
	/// The health percent is truncated before the test, so 25.9% counts as low health.
	/// </summary>
	public void PlayerHit()
	{
		float hpPercent = PlayerCrl.Ins.Hp * 100f / PlayerCrl.Ins.MaxHp;
		if ((int)hpPercent > 25)
		{
			if (!IsHit)
			{
				IsHit = true;
				ImgPlayerHit.DOKill();
				ImgPlayerHit.color = Color.clear;
				// Clear to white to clear over 0.2 s in all: two 0.1 s yoyo loops.
				ImgPlayerHit.DOColor(Color.white, 0.1f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo)
					.OnComplete(delegate
					{
						IsHit = false;
					});
			}
		}
		else
		{
			// At low health every hit kills and restarts an endless 0.2 s pulse, and IsHit is
			// cleared so the single flash can run again after healing.
			ImgPlayerHit.DOKill();
			IsHit = false;
			ImgPlayerHit.color = Color.clear;
			ImgPlayerHit.DOColor(Color.white, 0.2f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
		}
	}

	/// <summary>
	/// Stops the low-health pulse once a pickup brings health back above 25%; below that, the pulse
	/// keeps going.
	/// </summary>
	public void CheckEatHp()
	{
		float hpPercent = PlayerCrl.Ins.Hp * 100f / PlayerCrl.Ins.MaxHp;
		if ((int)hpPercent > 25)
		{
			ImgPlayerHit.DOKill();
			ImgPlayerHit.color = Color.clear;
		}
	}

	/// <summary>
	/// Driven once per second by the InvokeRepeating in ResetCanvas. Example: Seconds 125 shows
	/// "02:05". The value is also copied to MapManager.Ins.Time.
	/// </summary>
	public void ChangeTxtTime()
	{
		Seconds += 1f;
		TxtTime.text = string.Format("{0:00}:{1:00}", (int)Seconds / 60, Seconds % 60f);
		MapManager.Ins.Time = (int)Seconds;
	}

	public void ResetCanvas()
	{
		ImgPlayerHit.DOKill();
		IsHit = false;
		ImgPlayerHit.color = Color.clear;
		SetInfo();
		// Stops any WarningBossRoutine still waiting, so it can't hide the warning after the
		// reset; the warning is then hidden at once.
		StopAllCoroutines();
		WarningBoss.SetActive(false);
		int idPlayer = PlayerPrefs.GetInt("IdPlayer");
		AvaHero.sprite = LstAvaHero[idPlayer];
		IsAutoFire = false;
		BtnAutoImg.color = Color.white;
		AutoImg.color = Color.white;
		// Adding 0 just redraws the stored coin total.
		SetCoin(0);
		HpPlayerImg.fillAmount = 1f;
		Seconds = -1f;
		// Cancelling first keeps repeated resets from stacking timers that would tick several
		// times a second.
		CancelInvoke("ChangeTxtTime");
		InvokeRepeating("ChangeTxtTime", 0f, 1f);
		IsHit = false;
		ImgPlayerHit.color = Color.clear;
		int stage = PlayerPrefs.GetInt("Stage", 1);
		int level = PlayerPrefs.GetInt("Level", 1);
		// The timer is hidden only for stage 2, level 10.
		if (stage == 2 && level == 10)
		{
			TxtTime.gameObject.SetActive(value: false);
		}
		else
		{
			TxtTime.gameObject.SetActive(value: true);
		}
	}

	/// <summary>
	/// Uses the positions recorded in OnEnable, so it must not run before this object has been
	/// enabled once.
	/// </summary>
	public void ResetBtnControl()
	{
		BtnUpImg.transform.localPosition = BtnUpOldPos;
		BtnLeftImg.transform.localPosition = BtnLeftOldPos;
		BtnRightImg.transform.localPosition = BtnRightOldPos;
		BtnShootImg.transform.localPosition = BtnShootOldPos;
		BtnJumpImg.transform.localPosition = BtnJumpOldPos;
		BtnSwapImg.transform.localPosition = BtnSwapOldPos;
		BtnBombImg.transform.localPosition = BtnBombOldPos;
		BtnUpImg.color = Color.white;
		BtnLeftImg.color = Color.white;
		BtnRightImg.color = Color.white;
		BtnShootImg.color = Color.white;
		BtnJumpImg.color = Color.white;
		BtnSwapImg.color = Color.white;
		BtnBombImg.color = Color.white;
	}

	/// <summary>
	/// Unlike ResetCanvas, this keeps the timer, coins, level text and boss warning, and only
	/// clears the hit effect, auto fire and health bar.
	/// </summary>
	public void ResetCanvasRevive()
	{
		ImgPlayerHit.DOKill();
		IsHit = false;
		ImgPlayerHit.color = Color.clear;
		IsAutoFire = false;
		BtnAutoImg.color = Color.white;
		AutoImg.color = Color.white;
		HpPlayerImg.fillAmount = 1f;
	}

	public void ShowWarningBoss()
	{
		StartCoroutine(WarningBossRoutine());
	}

	private IEnumerator WarningBossRoutine()
	{
		WarningBoss.SetActive(value: true);
		yield return new WaitForSeconds(2f);
		WarningBoss.SetActive(value: false);
	}

	public void ChangeGunSlot()
	{
		int idGun;
		// Weapon slot 0 reads IdGun0 and any other slot reads IdGun1, and the value indexes
		// LstImgGunSlot.
		if (PlayerCrl.Ins.WeaponUsed == 0)
		{
			idGun = PlayerPrefs.GetInt("IdGun0");
		}
		else
		{
			idGun = PlayerPrefs.GetInt("IdGun1", -1);
		}
		GunSlotImg.sprite = LstImgGunSlot[idGun];
		GunSlotImg.SetNativeSize();
	}

	/// <summary>
	/// An id of 0 means pressed and plays the weapon sound; any other id means released.
	/// </summary>
	public void BtnChangeGunClick(int id)
	{
		if (id == 0)
		{
			BtnSlotImg.color = ColorPress;
			GunSlotImg.color = ColorPress;
			SoundController.Ins.PlaySound(SoundController.Ins.uiweapon, 1f);
		}
		else
		{
			BtnSlotImg.color = Color.white;
			GunSlotImg.color = Color.white;
		}
	}

	public void BtnUpClick(int id)
	{
		if (id == 0)
		{
			BtnUpImg.color = ColorPress;
			// The two-argument Vector3 sets z to 0, and the button drops 10 units below its rest
			// position while held.
			BtnUpImg.transform.localPosition = new Vector3(BtnUpOldPos.x, BtnUpOldPos.y - 10f);
		}
		else
		{
			BtnUpImg.color = Color.white;
			BtnUpImg.transform.localPosition = BtnUpOldPos;
		}
	}

	public void BtnLeftClick(int id)
	{
		if (id == 0)
		{
			BtnLeftImg.color = ColorPress;
			BtnLeftImg.transform.localPosition = new Vector3(BtnLeftOldPos.x, BtnLeftOldPos.y - 10f);
		}
		else
		{
			BtnLeftImg.color = Color.white;
			BtnLeftImg.transform.localPosition = BtnLeftOldPos;
		}
	}

	public void BtnRightClick(int id)
	{
		if (id == 0)
		{
			BtnRightImg.color = ColorPress;
			BtnRightImg.transform.localPosition = new Vector3(BtnRightOldPos.x, BtnRightOldPos.y - 10f);
		}
		else
		{
			BtnRightImg.color = Color.white;
			BtnRightImg.transform.localPosition = BtnRightOldPos;
		}
	}

	public void BtnShootClick(int id)
	{
		if (id == 0)
		{
			BtnShootImg.color = ColorPress;
			BtnShootImg.transform.localPosition = new Vector3(BtnShootOldPos.x, BtnShootOldPos.y - 10f);
		}
		else
		{
			BtnShootImg.color = Color.white;
			BtnShootImg.transform.localPosition = BtnShootOldPos;
		}
	}

	public void BtnJumpClick(int id)
	{
		if (id == 0)
		{
			BtnJumpImg.color = ColorPress;
			BtnJumpImg.transform.localPosition = new Vector3(BtnJumpOldPos.x, BtnJumpOldPos.y - 10f);
		}
		else
		{
			BtnJumpImg.color = Color.white;
			BtnJumpImg.transform.localPosition = BtnJumpOldPos;
		}
	}

	public void BtnSwapClick(int id)
	{
		if (id == 0)
		{
			BtnSwapImg.color = ColorPress;
			BtnSwapImg.transform.localPosition = new Vector3(BtnSwapOldPos.x, BtnSwapOldPos.y - 10f);
		}
		else
		{
			BtnSwapImg.color = Color.white;
			BtnSwapImg.transform.localPosition = BtnSwapOldPos;
		}
	}

	public void BtnBombClick(int id)
	{
		if (id == 0)
		{
			BtnBombImg.color = ColorPress;
			BtnBombImg.transform.localPosition = new Vector3(BtnBombOldPos.x, BtnBombOldPos.y - 10f);
		}
		else
		{
			BtnBombImg.color = Color.white;
			BtnBombImg.transform.localPosition = BtnBombOldPos;
		}
	}

	public void TurnOnOrOffJoy(bool IsOn)
	{
	}

	public void BtnPauseOnClick()
	{
		ShowPopupPause();
	}

	public void ShowPopupPause()
	{
		UnityEngine.Object.Instantiate(Resources.Load("Prefabs/CanvasPause") as GameObject);
		// Freezes scaled game time, including Update's warning scroll and the timer's repeated
		// invoke, until something resets timeScale.
		Time.timeScale = 0f;
	}

	public void BtnAutoFire()
	{
		if (!IsAutoFire)
		{
			IsAutoFire = true;
			BtnAutoImg.color = ColorPress;
			AutoImg.color = ColorPress;
		}
		else
		{
			IsAutoFire = false;
			BtnAutoImg.color = Color.white;
			AutoImg.color = Color.white;
		}
		SoundController.Ins.PlaySound(SoundController.Ins.uiclickui, 1f);
	}

	public void BtnBombOnClick()
	{
		if (PlayerCrl.Ins != null)
		{
			PlayerCrl.Ins.AtkBomb();
		}
	}

	public void ChangeHealthBar(float hp, float maxhp)
	{
		HpPlayerImg.fillAmount = hp / maxhp;
	}

	/// <summary>
	/// Adds num to the coin total saved in PlayerPrefs and shows the result; a negative num takes
	/// coins away.
	/// </summary>
	public void SetCoin(int num)
	{
		int coin = PlayerPrefs.GetInt("Coin");
		coin += num;
		TxtCoinNum.text = coin.ToString();
		PlayerPrefs.SetInt("Coin", coin);
	}

	public void ShowSeller()
	{
		UnityEngine.Object.Instantiate(Resources.Load("Prefabs/CanvasSeller") as GameObject);
	}

	public void ShowWin()
	{
		ShowPopupWin();
	}

	public void ShowPopupWin()
	{
		UnityEngine.Object.Instantiate(Resources.Load("Prefabs/CanvasWin") as GameObject);
		// Clears held button visuals and input so no press stays active behind the result screen,
		// then stops the camera from following.
		ResetBtnControl();
		PlayerInput.Ins.ResetInput();
		Camera.main.GetComponent<ProCamera2D>().ResetMovement();
		Camera.main.GetComponent<ProCamera2D>().enabled = false;
	}

	public void ShowContinue()
	{
		UnityEngine.Object.Instantiate(Resources.Load("Prefabs/CanvasContinue") as GameObject);
		Time.timeScale = 0f;
		ResetBtnControl();
		PlayerInput.Ins.ResetInput();
	}

	public void ShowGameOver()
	{
		int difficult = PlayerPrefs.GetInt("Difficult");
		int stage = PlayerPrefs.GetInt("Stage", 1);
		int level = PlayerPrefs.GetInt("Level", 1);
		string text = "";
		if (difficult == 0)
		{
			text = "Normal";
		}
		else if (difficult == 1)
		{
			text = "Hard";
		}
		else if (difficult == 2)
		{
			text = "Crazy";
		}
		// The event name joins difficulty, stage and level, e.g. "LoseHard_2_3". A difficulty
		// other than 0 to 2 leaves the text empty, giving "Lose_2_3".
		FirebaseAnalytics.LogEvent("Lose" + text + "_" + stage + "_" + level, "Lose" + text + "_" + stage + "_" + level, 0.1f);
		if (Application.platform == RuntimePlatform.Android)
		{
			// On Android, when an interstitial ad is ready, the lose screen opens only in the ad's
			// completion callback; otherwise it opens at once.
			if (Advertisements.Instance.IsInterstitialAvailable())
			{
				Advertisements.Instance.ShowInterstitial(delegate
				{
					ShowPopupGameOver();
				});
			}
			else
			{
				ShowPopupGameOver();
			}
		}
		else
		{
			ShowPopupGameOver();
		}
	}

	public void ShowPopupGameOver()
	{
		UnityEngine.Object.Instantiate(Resources.Load("Prefabs/CanvasLose") as GameObject);
		ResetBtnControl();
		PlayerInput.Ins.ResetInput();
		Camera.main.GetComponent<ProCamera2D>().ResetMovement();
		Camera.main.GetComponent<ProCamera2D>().enabled = false;
	}

	/// <summary>
	/// A count of -1 stands for unlimited ammo and shows the infinity marker instead of a number.
	/// </summary>
	public void SetNumBull(int numbull)
	{
		if (numbull == -1)
		{
			NumBullInfinity.SetActive(value: true);
			NumBull.SetActive(value: false);
			return;
		}
		NumBullInfinity.SetActive(value: false);
		NumBull.SetActive(value: true);
		TxtNumBull.text = numbull.ToString();
	}

	public void SetNumNade(int numnade)
	{
		TxtNade.text = numnade.ToString();
	}

	public void BtnHack()
	{
		PanelHack.SetActive(value: true);
	}

	public void BtnMiniShop()
	{
		UnityEngine.Object.Instantiate(Resources.Load("Prefabs/CanvasMiniShop") as GameObject);
		SoundController.Ins.PlaySound(SoundController.Ins.uiclickui, 1f);
		// Freezes game time while the shop is open, like the pause screen.
		Time.timeScale = 0f;
	}

	public void BtnSkipTut()
	{
		Tutorial.Ins.SkipTut1();
	}
}

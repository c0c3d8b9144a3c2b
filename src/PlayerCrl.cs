/*
 * Drives one player character. OnEnable and Revive rebuild its state from PlayerPrefs and the
 * DataController tables, and SetAnimDefault resets the Spine skeleton. Update then runs ground
 * detection, item pickup and enemy-bullet checks every frame, plus a batch of box-cast checks
 * (magnet, shooting, materials, enemy contact, tutorial markers, LayerDie) about every 0.1 s. The
 * public Move, Jump, TryShoot, TryMelee, AtkBomb and ChangeGun methods share the gun stats loaded
 * by ChangeInfoGun and the per-slot ammo chosen by WeaponUsed. Spine animations are layered by
 * track: 0 body loop, 1 aim, 2 shot, 3 melee, 5 grenade, 6 hit reaction. All damage goes through
 * EnemyHit, TrapHit or LaserHited, and Die runs RoutineDie, which picks the win, game-over or
 * continue screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Com.LuisPedroFonseca.ProCamera2D;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using Event = Spine.Event;


public class PlayerCrl : MonoBehaviour
{
    /// <summary>
    /// Singleton reference assigned in Awake; if several instances wake, the last one to run Awake
    /// is the one reached through Ins.
    /// </summary>
    public static PlayerCrl Ins;
    public SkeletonAnimation Ske;
    public Rigidbody2D _rigd;

    /// <summary>
    /// Hp starts at MaxHp on enable and revive; MaxHp comes from the hero table row for the hero's
    /// level, and health pickups clamp Hp to it.
    /// </summary>
    public float Hp, MaxHp;
    /// <summary>
    /// Subtracted from contact and bullet damage before EnemyHit applies it, e.g. 30 damage against
    /// Defend 10 removes 20 Hp.
    /// </summary>
    public float Defend;

    /// <summary>
    /// Counts Jump calls since the count was last reset; only the call that makes it 1 jumps, and
    /// Update resets it to 0 once the feet box touches ground while not rising.
    /// </summary>
    public int _countjump;

    /// <summary>
    /// IsMove is set by Move from the side checks, IsJump by Jump until landing, IsDie by Die;
    /// IsDie halts Update and blocks most damage.
    /// </summary>
    public bool IsMove, IsJump, IsDie;

    private PlayerInput _playerInput;

    public PlayerConstant PlayerConstant;

    public Transform CheckEnemy;
    public LayerMask LayerEnemy, LayerBullEnemy;
    /// <summary>
    /// SizeX and SizeY size the body box used for pickups, contact, bullets, LayerDie and tutorial
    /// markers; AtkSizeX and AtkSizeY size the box CheckAttackEnemy casts for enemies.
    /// </summary>
    public float SizeX, SizeY, AtkSizeX, AtkSizeY;
    public Transform CheckLeft, CheckRight;
    /// <summary>
    /// Size of the side boxes at CheckLeft and CheckRight that Move casts against LayerGround.
    /// </summary>
    public float X, Y;

    public LayerMask LayerGround;
    public Transform CheckGround;
    public bool CanJump;
    public bool IsGround;
    /// <summary>
    /// Where Revive puts the player and centres the camera.
    /// </summary>
    public Vector3 CheckPointPos;

    /// <summary>
    /// PosBull is the muzzle point TryShoot spawns bullets from; ChangeAnimGun and CheckAnimDefault
    /// set it to PosBull1.
    /// </summary>
    public Transform PosBull,PosBull1, PosBull2;

    /// <summary>
    /// While true, EnemyHit and TrapHit return at once and contact and bullet checks deal no
    /// damage; the hit coroutines set it for a short window after each hit.
    /// </summary>
    public bool NoHit;
    /// <summary>
    /// 0 selects the IdGun0 slot and NumArmor0, 1 selects the IdGun1 slot and NumArmor1.
    /// </summary>
    public int WeaponUsed;

    /// <summary>
    /// True while a grenade throw is in progress; it blocks shooting in CheckAttackEnemy and
    /// another throw in AtkBomb.
    /// </summary>
    public bool IsAtkBomb;

    public LayerMask LayerItem;

    public LayerMask LayerMaterial;

    /// <summary>
    /// Spine bone named crosshare, looked up again by name whenever the gun or skeleton state is
    /// reset.
    /// </summary>
    public Bone TarGetAnim;
    public GameObject PosTarget;
    public GameObject PosTarget1, PosTarget2, PosDefault, PosDefault1, PosDefault2;

    /// <summary>
    /// Set by the win item, or by RoutineDie when PlayerPrefs Idmap is 0; while true Update returns
    /// at once.
    /// </summary>
    public bool IsWin;

    public LayerMask LayerDie;
    /// <summary>
    /// IsMelee is cleared whenever a gun attachment is applied; IsMelee2 gates CheckAnimDefault,
    /// which only does work while it is true.
    /// </summary>
    public bool IsMelee, IsMelee2;

    /// <summary>
    /// Rounds per slot. A value of -1 is never decremented, skips the empty check in TryShoot and
    /// is left alone by ammo pickups, so that slot never runs dry. The max values come from the
    /// gun's level row in OnEnable.
    /// </summary>
    public int NumArmor0, MaxNumArmor0, NumArmor1, MaxNumArmor1;
    /// <summary>
    /// Grenade count, mirrored to PlayerPrefs key Grenade by SetNumNade.
    /// </summary>
    public int NumNade;

    public int IdPlayer;

    /// <summary>
    /// Set by PowerUp for its duration and cleared afterwards.
    /// </summary>
    public int BonusDmg;

    public bool IsPowerUp;
    /// <summary>
    /// Default speed; LoadData overwrites it from the hero table on enable and revive.
    /// </summary>
    public float SpeedMove = 3;
    /// <summary>
    /// JumpForce1 is the upward impulse Jump applies after zeroing velocity.
    /// </summary>
    public float JumpForce1 = 9;
    public float JumpForce2 = 5;

    /// <summary>
    /// Centres of the 15 by 5 boxes AtkBomb searches for a target: PosCheckNade1 when the skeleton
    /// is not flipped, PosCheckNade2 when it is.
    /// </summary>
    public Transform PosCheckNade1, PosCheckNade2;

    public GameObject Camera;

    /// <summary>
    /// Gun ids per slot from PlayerPrefs. IdGun1 of -1 means the second slot is empty: GetInfoGun
    /// answers it with an empty list and ChangeGun will not switch to it.
    /// </summary>
    public int IdGun0, IdGun1;

    public GameObject PowerUpEff;

    public GameObject PowerUpEff2;

    /// <summary>
    /// Items that were inside the magnet box on the previous CheckMagnet pass; each new pass is
    /// compared against them to set or clear IsMagnet.
    /// </summary>
    private HashSet<ItemCs> hsItems = new HashSet<ItemCs>();

    /// <summary>
    /// Countdown to the next batch of throttled checks in Update; clamped to 0..0.25 and reset to
    /// 0.1 after each batch.
    /// </summary>
    private float timeTillRayCast = .1f;

    /// <summary>
    /// Running dust effect, shown only while grounded and moving.
    /// </summary>
    public GameObject SmokeLeg;

    /// <summary>
    /// Parallel lists: LstPwCountdown[i] is the seconds left for a bonus and LstPwParam[i] is its
    /// value, which CheckLstPw zeroes when the countdown runs out. Both start empty on enable and
    /// revive.
    /// </summary>
    public List<int> LstPwParam;
    public List<int> LstPwCountdown;

    public LayerMask LayerTutorialPos;

    public bool Immortal;

    public GameObject X2VideoEff;
    /// <summary>
    /// Played by RoutineDie; stopped and hidden again on enable and revive.
    /// </summary>
    public ParticleSystem EffDie;

    private void Awake()
    {
        Ins = this;
    }


    /// <summary>
    /// Timed damage bonus: sets BonusDmg and shows both power-up effects for cooldown seconds, then
    /// clears them. A call made while one is running exits at once, so bonuses never stack or
    /// extend. OnEnable and Revive stop all coroutines and reset BonusDmg and the effects
    /// themselves, so an interrupted bonus does not linger there.
    /// </summary>
    public IEnumerator PowerUp(int param, int cooldown)
    {
        if (IsPowerUp)
        {
            yield break;
        }

        PowerUpEff.SetActive(true);
        PowerUpEff2.SetActive(true);
        IsPowerUp = true;
        BonusDmg = param;
        yield return new WaitForSeconds(cooldown);
        PowerUpEff.SetActive(false);
        PowerUpEff2.SetActive(false);
        BonusDmg = 0;
        IsPowerUp = false;
    }

    /// <summary>
    /// Reads MaxHp, SpeedMove and Defend from the hero table row for the saved level. Levels are
    /// 1-based, so level 3 reads row 2. An IdPlayer other than 0 or 1 leaves the list empty, and
    /// the indexing throws.
    /// </summary>
    public void LoadData()
    {
        List<PlayerData> data_ = new List<PlayerData>();
        switch (IdPlayer)
        {
            case 0:
                data_ = DataController.Ins.LstHero1Data;
                break;
            case 1:
                data_ = DataController.Ins.LstHero2Data;
                break;
            default:
                break;
        }

        MaxHp = data_[DataController.Ins.LstPlayersPP[IdPlayer].Level - 1].Hp;
        SpeedMove = data_[DataController.Ins.LstPlayersPP[IdPlayer].Level - 1].Speed;
        Defend = data_[DataController.Ins.LstPlayersPP[IdPlayer].Level - 1].Def;
    }

    /// <summary>
    /// Called once a second by the InvokeRepeating set up in OnEnable. The first pass ticks every
    /// positive countdown down by one and zeroes the param of any countdown that reaches 0, e.g.
    /// countdowns [2, 0] become [1, 0].
    /// </summary>
    public void CheckLstPw()
    {
        for (int i = 0; i < LstPwCountdown.Count; i++)
        {
            if (LstPwCountdown[i] > 0)
            {
                LstPwCountdown[i] -= 1;
            }

            if (LstPwCountdown[i] <= 0)
            {
                LstPwParam[i] = 0;
            }
        }

        // Leaves the effects on if any countdown is still positive and turns them off if all are
        // 0. With empty lists nothing is touched, so effects started by PowerUp are not switched
        // off here.
        for (int i = 0; i < LstPwCountdown.Count; i++)
        {
            if (LstPwCountdown[i] > 0)
            {
                PowerUpEff.SetActive(true);
                PowerUpEff2.SetActive(true);
                break;
            }
            else
            {
                PowerUpEff.SetActive(false);
                PowerUpEff2.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Rebuilds the whole player state from PlayerPrefs and DataController each time the object is
    /// enabled.
    /// </summary>
    private void OnEnable()
    {
        LstPwParam = new List<int>();
        LstPwCountdown = new List<int>();
        hsItems.Clear();
        // Clears any repeating CheckLstPw, pending Jumpdown or EndStun, and running hit or
        // power-up routines. This must come before the StartCoroutine and InvokeRepeating below,
        // or those would be cancelled too.
        CancelInvoke();
        StopAllCoroutines();
        IsSounding = false;
        IsPowerUp = false;
        PowerUpEff.SetActive(false);
        PowerUpEff2.SetActive(false);
        // Drops any platform parent left over from earlier.
        transform.SetParent(null);
        StartCoroutine(SetAnimDefault());
        IdPlayer = PlayerPrefs.GetInt("IdPlayer");
        LoadData();
        NumNade = PlayerPrefs.GetInt("Grenade", 5);
        BonusDmg = 0;
        CanvasController.Ins.SetNumNade(NumNade);
        IsStun = false;
        CanJump = true;
        _playerInput = GetComponent<PlayerInput>();
        _rigd = GetComponent<Rigidbody2D>();
        WeaponUsed = 0;
        IsAtkBomb = false;
        NoHit = false;
        IsWin = false;
        IsDie = false;
        // Must follow LoadData so that MaxHp holds the current level's value.
        Hp = MaxHp;
        IdGun0 = PlayerPrefs.GetInt("IdGun0", 0);
        IdGun1 = PlayerPrefs.GetInt("IdGun1", -1);
        int id0 = PlayerPrefs.GetInt("IdGun0", 0);
        int id1 = PlayerPrefs.GetInt("IdGun1", -1);

        // Ammo capacity comes from the equipped gun's level row, e.g. level 2 reads
        // info_[1].NumberBull; slot 1 is filled only when a second gun exists.
        int level0 = DataController.Ins.LstGunsPP[id0].Level;
        List<WeaponInfo> info_ = GetInfoGun(id0);
        List<WeaponInfo> info1_ = GetInfoGun(id1);
        NumArmor0 = info_[level0 - 1].NumberBull;
        MaxNumArmor0 = info_[level0 - 1].NumberBull;
        if (info1_.Count > 0)
        {
            int level1 = DataController.Ins.LstGunsPP[id1].Level;
            NumArmor1 = info1_[level1 - 1].NumberBull;
            MaxNumArmor1 = info1_[level1 - 1].NumberBull;
        }

        CanvasController.Ins.SetNumBull(NumArmor0);
        SetAnimAim();
        TarGetAnim = Ske.Skeleton.FindBone("crosshare");
        PlayAnimation(PlayerConstant.AnimIdle, true);
        ChangeAnimGun(id0);
        ChangeInfoGun(id0);
        IsMelee2 = false;
        // Starts the one-second CheckLstPw tick, with the first call made immediately.
        InvokeRepeating("CheckLstPw", 0, 1f);
        if (PlayerPrefs.GetInt("X2DmgVideo") == 1)
        {
            X2VideoEff.SetActive(true);
        }
        else
        {
            X2VideoEff.SetActive(false);
        }

        EffDie.Stop();
        EffDie.gameObject.SetActive(false);
        Ske.gameObject.SetActive(true);
    }

    /// <summary>
    /// Adds exp to the map total and to the saved hero exp, doubled when MapManager.Ins.IsX2Exp is
    /// set (50 exp gives 100), then saves at once and refreshes the canvas.
    /// </summary>
    public void BonusExp(float exp)
    {
        int typex2 = 1;
        if (MapManager.Ins.IsX2Exp)
        {
            typex2 = 2;
        }

        MapManager.Ins.ExpCollect += exp * typex2;
        DataController.Ins.LstPlayersPP[IdPlayer].Exp += exp * typex2;
        DataController.Ins.SaveDataPlayers();
        CanvasController.Ins.SetInfo();
    }

    /// <summary>
    /// Once Ske is assigned, picks skin PL plus IdPlayer + 1 (IdPlayer 0 gives PL1), returns to the
    /// setup pose, clears every track, hooks EventSkill, then reapplies aim, the slot-0 gun and
    /// idle.
    /// </summary>
    public IEnumerator SetAnimDefault()
    {
        yield return new WaitUntil(() => Ske != null);
        Ske.skeleton.SetSkin("PL" + (IdPlayer + 1));
        // SetToSetupPose and ClearState wipe attachments and all animation tracks, which is why
        // the aim track and gun attachment are set again right after.
        Ske.skeleton.SetToSetupPose();
        Ske.ClearState();

        Ske.AnimationState.Event -= EventSkill;
        Ske.AnimationState.Event += EventSkill;

        SetAnimAim();
        TarGetAnim = Ske.Skeleton.FindBone("crosshare");
        int id0 = PlayerPrefs.GetInt("IdGun0", 0);
        int id1 = PlayerPrefs.GetInt("IdGun1", -1);
        PlayAnimation(PlayerConstant.AnimIdle, true);
        ChangeAnimGun(id0);
        ChangeInfoGun(id0);


        // Clears held input so a button held before the reset does not carry over.
        _playerInput.ResetInput();
    }

    /// <summary>
    /// Brings the player back at CheckPointPos after a death. It mirrors OnEnable, and also counts
    /// the revive in MapManager, moves the camera, reinitialises any boss and resets the canvas.
    /// </summary>
    public void Revive()
    {
        LstPwParam = new List<int>();
        LstPwCountdown = new List<int>();
        hsItems.Clear();
        StopAllCoroutines();
        IsSounding = false;
        IsPowerUp = false;
        PowerUpEff.SetActive(false);
        PowerUpEff2.SetActive(false);
        transform.SetParent(null);
        // RoutineDie offers another continue only while this count is below 4.
        MapManager.Ins.Revive += 1;
        // CheckBoss stays off while the player and camera are moved, and is switched back on near
        // the end.
        BGController.Instance.CheckBoss.SetActive(false);
        // Moves the camera to the checkpoint's x and y at z -10, then calls ProCamera2D's
        // ResetMovement.
        Camera.transform.position = new Vector3(CheckPointPos.x, CheckPointPos.y, -10);
        Camera.GetComponent<ProCamera2D>().ResetMovement();

        _playerInput.ResetInput();
        StartCoroutine(SetAnimDefault());
        LoadData();
        NumNade = PlayerPrefs.GetInt("Grenade", 5);
        BonusDmg = 0;
        CanvasController.Ins.SetNumNade(NumNade);
        transform.position = CheckPointPos;
        CanJump = true;
        _playerInput = GetComponent<PlayerInput>();
        _rigd = GetComponent<Rigidbody2D>();
        WeaponUsed = 0;
        IsAtkBomb = false;
        IsStun = false;
        IsWin = false;
        IsDie = false;
        Hp = MaxHp;

        IdGun0 = PlayerPrefs.GetInt("IdGun0", 0);
        IdGun1 = PlayerPrefs.GetInt("IdGun1", -1);
        int id0 = PlayerPrefs.GetInt("IdGun0", 0);
        int id1 = PlayerPrefs.GetInt("IdGun1", -1);
        int level0 = DataController.Ins.LstGunsPP[id0].Level;
        List<WeaponInfo> info_ = GetInfoGun(id0);
        List<WeaponInfo> info1_ = GetInfoGun(id1);
        NumArmor0 = info_[level0 - 1].NumberBull;
        MaxNumArmor0 = info_[level0 - 1].NumberBull;
        if (info1_.Count > 0)
        {
            int level1 = DataController.Ins.LstGunsPP[id1].Level;
            NumArmor1 = info1_[level1 - 1].NumberBull;
            MaxNumArmor1 = info1_[level1 - 1].NumberBull;
        }

        TarGetAnim = Ske.Skeleton.FindBone("crosshare");
        PlayAnimation(PlayerConstant.AnimIdle, true);
        ChangeAnimGun(id0);
        ChangeInfoGun(id0);
        NoHit = false;
        CanvasController.Ins.SetNumBull(NumArmor0);
        IsMelee2 = false;
        CanvasController.Ins.ResetCanvasRevive();
        if (MapManager.Ins.Boss != null)
        {
            MapManager.Ins.Boss.InitBoss();
        }

        BGController.Instance.CheckBoss.SetActive(true);
        // Makes sure ProCamera2D is running again after the move.
        Camera.GetComponent<ProCamera2D>().enabled = true;
        if (PlayerPrefs.GetInt("X2DmgVideo") == 1)
        {
            X2VideoEff.SetActive(true);
        }
        else
        {
            X2VideoEff.SetActive(false);
        }

        EffDie.Stop();
        EffDie.gameObject.SetActive(false);
        Ske.gameObject.SetActive(true);
    }

    void Start()
    {
    }

    #region anim

    /// <summary>
    /// Plays the aim pose once on track 1, above the body animation, after making sure the skeleton
    /// object is active.
    /// </summary>
    public void SetAnimAim()
    {
        Ske.gameObject.SetActive(true);
        Ske.AnimationState.SetAnimation(1, PlayerConstant.AnimAim, false);
    }

    #endregion

    /// <summary>
    /// Nothing below runs after a win or a death.
    /// </summary>
    void Update()
    {
        if (IsWin) return;
        if (IsDie) return;
        // The clamp keeps the timer within 0..0.25, and the checks run when it reaches 0, roughly
        // every 0.1 s; at 60 fps that is about every 6 frames.
        timeTillRayCast = Mathf.Clamp(timeTillRayCast - Time.deltaTime, 0f, .25f);
        if (timeTillRayCast == 0f)
        {
            CheckMagnet();
            CheckAttackEnemy();
            CheckMaterial();
            CheckColEnemy();
            CheckTutorialPos();
            CheckDie();
            timeTillRayCast = .1f;
        }


        // These two checks run every frame rather than in the throttled batch.
        CheckItem();
        CheckBullEnemy();
        // Feet box 0.5 by 0.1 at CheckGround against LayerGround; a cast with zero direction acts
        // as an overlap test.
        RaycastHit2D hit = Physics2D.BoxCast(CheckGround.position,
            new Vector2(.5f, .1f), 1, Vector2.zero, 1, LayerGround);
        if (hit.collider != null)
        {
            // The jump count is reset only when not rising, so a frame just after take-off, while
            // the feet box may still overlap ground, does not re-arm Jump.
            if (_rigd.velocity.y <= 0)
            {
                _countjump = 0;
                IsJump = false;
            }

            CanJump = true;
            // Standing on an object tagged boxfly makes it the parent, so the player moves with
            // it; the else branch unparents on leaving the ground.
            if (hit.collider.tag == "boxfly")
            {
                transform.SetParent(hit.transform);
            }

            IsGround = true;
        }
        else
        {
            IsGround = false;
            CanJump = false;

            transform.SetParent(null);
        }

        // SmokeLeg is shown only while grounded and moving, rotated 180 degrees on Y when the
        // skeleton is flipped.
        if (IsGround)
        {
            if (IsMove)
            {
                if (Ske.skeleton.FlipX == false)
                {
                    SmokeLeg.SetActive(true);
                    SmokeLeg.transform.localRotation = Quaternion.Euler(0f, 0f, 90);
                }
                else if (Ske.skeleton.FlipX == true)
                {
                    SmokeLeg.SetActive(true);
                    SmokeLeg.transform.localRotation = Quaternion.Euler(0f, 180f, 90);
                }
                else
                {
                    SmokeLeg.SetActive(false);
                }
            }
            else
            {
                SmokeLeg.SetActive(false);
            }
        }
        else
        {
            SmokeLeg.SetActive(false);
        }
    }

    /// <summary>
    /// Adds numnade (negative to spend) to the grenade count and saves it under Grenade. DailyBomb
    /// goes up by one on every call, whatever the sign.
    /// </summary>
    public void SetNumNade(int numnade)
    {
        NumNade += numnade;
        PlayerPrefs.SetInt("DailyBomb", PlayerPrefs.GetInt("DailyBomb", 0) + 1);
        PlayerPrefs.SetInt("Grenade", NumNade);
        CanvasController.Ins.SetNumNade(NumNade);
    }

    /// <summary>
    /// Box 2 by 0.5, centred 0.3 below the player, on LayerItem. Items from the previous pass get
    /// IsMagnet true if still inside and false if they left. An item new to the box gets its flag
    /// only on the next pass, about 0.1 s later, and only if it is still there.
    /// </summary>
    public void CheckMagnet()
    {
        HashSet<ItemCs> itemsInBox = new HashSet<ItemCs>();
        RaycastHit2D[] hits = Physics2D.BoxCastAll(transform.position + new Vector3(0, -.3f), new Vector3(2f, .5f), 1,
            Vector2.zero, 1, LayerItem);
        for (int i = 0; i < hits.Length; i++)
        {
            if (hits[i].collider != null)
            {
                ItemCs itemCs = hits[i].collider.GetComponent<ItemCs>();
                // Unity's object-to-bool conversion treats a destroyed component as false, so this
                // drops those.
                if (itemCs != false)
                {
                    itemsInBox.Add(itemCs);
                }
            }
        }

        foreach (var item in hsItems)
        {
            if (itemsInBox.Contains(item))
            {
                item.IsMagnet = true;
            }
            else
            {
                item.IsMagnet = false;
            }
        }

        // The next pass compares against this set.
        hsItems = itemsInBox;
    }

    /// <summary>
    /// Uses the body box on LayerItem, so at most one item, the first hit, is taken per frame; the
    /// ItemCs id chooses the effect.
    /// </summary>
    public void CheckItem()
    {
        RaycastHit2D hit = Physics2D.BoxCast(CheckEnemy.position,
            new Vector2(SizeX, SizeY), 1, Vector2.zero, 1, LayerItem);
        if (hit.collider != null)
        {
            int id = hit.collider.GetComponent<ItemCs>().IdItem;
            switch (id)
            {
                case 0: //hp
                    // Heals a percentage of MaxHp: MaxHp 200 and param 25 restore 50, capped at
                    // MaxHp.
                    float paramHp = GetParamItem(0);
                    Hp += (MaxHp * paramHp) / 100;
                    if (Hp >= MaxHp)
                    {
                        Hp = MaxHp;
                    }

                    CanvasController.Ins.ChangeHealthBar(Hp, MaxHp);
                    hit.collider.gameObject.SetActive(false);
                    PoolManager.Ins.CreatEffNew(6, hit.collider.transform.position,
                        new Vector3());
                    SoundController.Ins.PlaySound(SoundController.Ins.ichp);
                    PoolManager.Ins.CreatEffNew(4, transform.position,
                        new Vector3(-90, 0, 0));
                    CanvasController.Ins.CheckEatHp();
                    break;
                case 1:
                    // Adds rounds to the active slot only, capped at its max; a slot at -1 stays
                    // at -1.
                    int numbull = GetParamItem(1);
                   

                    if (WeaponUsed == 0)
                    {
                        if (NumArmor0 != -1)
                        {
                            NumArmor0 += numbull;
                        }

                        if (NumArmor0 > MaxNumArmor0)
                        {
                            NumArmor0 = MaxNumArmor0;
                        }

                        CanvasController.Ins.SetNumBull(NumArmor0);
                    }
                    else
                    {
                        if (NumArmor1 != -1)
                        {
                            NumArmor1 += numbull;
                        }

                        if (NumArmor1 > MaxNumArmor1)
                        {
                            NumArmor1 = MaxNumArmor1;
                        }

                        CanvasController.Ins.SetNumBull(NumArmor1);
                    }

                    PoolManager.Ins.CreatEffNew(6, hit.collider.transform.position,
                        new Vector3());
                    hit.collider.gameObject.SetActive(false);
                    SoundController.Ins.PlaySound(SoundController.Ins.icbull);
                    break;
                // Ids 2 to 5 each start a PowerUp with their own value and duration from
                // LstItemInfo; if a bonus is already running, the item is still consumed with no
                // effect.
                case 2:
                    if (!IsPowerUp)
                    {
                        StartCoroutine(PowerUp(GetParamItem(2), DataController.Ins.LstItemInfo[2].CoolDown));
                    }

                    PoolManager.Ins.CreatEffNew(10, hit.collider.transform.position,
                        new Vector3());
                    hit.collider.gameObject.SetActive(false);
                    SoundController.Ins.PlaySound(SoundController.Ins.icpow);
                    break;
                case 3:
                    if (!IsPowerUp)
                    {
                        StartCoroutine(PowerUp(GetParamItem(3), DataController.Ins.LstItemInfo[3].CoolDown));
                    }

                    PoolManager.Ins.CreatEffNew(10, hit.collider.transform.position,
                        new Vector3());
                    hit.collider.gameObject.SetActive(false);
                    SoundController.Ins.PlaySound(SoundController.Ins.icpow);
                    break;
                case 4:
                    if (!IsPowerUp)
                    {
                        StartCoroutine(PowerUp(GetParamItem(4), DataController.Ins.LstItemInfo[4].CoolDown));
                    }

                    PoolManager.Ins.CreatEffNew(10, hit.collider.transform.position,
                        new Vector3());
                    hit.collider.gameObject.SetActive(false);
                    SoundController.Ins.PlaySound(SoundController.Ins.icpow);
                    break;
                case 5:
                    if (!IsPowerUp)
                    {
                        StartCoroutine(PowerUp(GetParamItem(5), DataController.Ins.LstItemInfo[5].CoolDown));
                    }

                    PoolManager.Ins.CreatEffNew(10, hit.collider.transform.position,
                        new Vector3());
                    hit.collider.gameObject.SetActive(false);
                    SoundController.Ins.PlaySound(SoundController.Ins.icpow);
                    break;
                // Setting IsWin stops Update. Controls and input are reset and the skeleton is
                // cleared; the active gun is reattached (slot 0 also gets khansau) before the
                // mix-idle loop and ShowWin.
                case 7: //win
                    if (IsWin == false)
                    {
                        IsWin = true;
                        CanvasController.Ins.ResetBtnControl();
                        _playerInput.ResetInput();
                        
                        Ske.skeleton.SetToSetupPose();
                        Ske.ClearState();
                        int idgun0 = PlayerPrefs.GetInt("IdGun0", 0);
                        int idgun1 = PlayerPrefs.GetInt("IdGun1", -1);
                        if (WeaponUsed == 0)
                        {
                            Ske.Skeleton.SetAttachment("khansau", "khansau");
                            Ske.Skeleton.SetAttachment("Gun", "G" + (idgun0 + 1));
                            IsMelee = false;
                        }
                        else if (WeaponUsed == 1)
                        {
                            Ske.Skeleton.SetAttachment("Gun", "G" + (idgun1 + 1));
                        }

                        PlayAnimation("mix-idle", true);
                        StartCoroutine(ShowWin());
                    }

                    break;

                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Starts SoundCoin only when none is running, so there is at most one coin sound per 0.1 s.
    /// </summary>
    public void CallSoundCoin()
    {
        if (IsSounding == false)
        {
            StartCoroutine(SoundCoin());
        }
    }
    /// <summary>
    /// True for the 0.1 s after a coin sound.
    /// </summary>
    public bool IsSounding;
    /// <summary>
    /// Set by AtkBomb to the nearest enemy in the search box, or to the box centre when there is
    /// none.
    /// </summary>
    public Vector3 PosETar;
    [Header("Balance")]
    public float Dmg;
    /// <summary>
    /// Time.time of the last shot or melee swing; because both share it, a swing also delays the
    /// next shot.
    /// </summary>
    public float lastShootTime;
    public float DelayGun;
    public int Numbull;
    public int MaxNumbull;
    /// <summary>
    /// Shots left before TryShoot or TryMelee refills this from Numbull.
    /// </summary>
    public int DeltaNumbull;
    /// <summary>
    /// Shots are allowed only while this is 0 or below; CheckAttackEnemy lowers it on each call and
    /// ChangeInfoGun sets it to 0.
    /// </summary>
    public float DeltaDelay;
    public Transform PosPunchShort;
    public Transform PosMeleeShort;
    public IEnumerator SoundCoin()
    {
        IsSounding = true;
        SoundController.Ins.PlaySound(SoundController.Ins.iccoin);
        yield return new WaitForSeconds(.1f);
        IsSounding = false;
    }

    /// <summary>
    /// Plays one effect at once and a second 1.5 s later; 0.5 s after that the win screen opens and
    /// the player object is disabled, which stops Update and its coroutines.
    /// </summary>
    IEnumerator ShowWin()
    {
        PoolManager.Ins.CreatEffNew(11, transform.position, new Vector3());
        yield return new WaitForSeconds(1.5f);
        PoolManager.Ins.CreatEffNew(12, transform.position + new Vector3(0, -.5f),
            new Vector3(-90, 0, 0));
        yield return new WaitForSeconds(.5f);
        CanvasController.Ins.ShowWin();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Each throttled pass collects the first material in the body box. It raises the saved count
    /// and the map count at the material Id, saves, and hides the object. The sound depends on the
    /// Id: 6 plays one, 12 to 17 another, anything else the default.
    /// </summary>
    public void CheckMaterial()
    {
        RaycastHit2D hit = Physics2D.BoxCast(CheckEnemy.position,
            new Vector2(SizeX, SizeY), 1, Vector2.zero, 1, LayerMaterial);
        if (hit.collider != null)
        {
            DataController.Ins.LstNumMat[hit.collider.GetComponent<MaterialCs>().Id] += 1;
            DataController.Ins.SaveNumMaterial();
            MapManager.Ins.LstMaterialCollect[hit.collider.GetComponent<MaterialCs>().Id] += 1;
            hit.collider.gameObject.SetActive(false);
             // The Id is read after SetActive(false); GetComponent still works on an inactive
             // object.
             int id = hit.collider.GetComponent<MaterialCs>().Id;
            if (id == 6)
            {
                SoundController.Ins.PlaySound(SoundController.Ins.icsoul);
            }
            else if (id == 12 || id == 13 || id == 14 || id == 15 || id == 16 || id == 17)
            {
                SoundController.Ins.PlaySound(SoundController.Ins.icmapw);
            }
            else
            {
                SoundController.Ins.PlaySound(SoundController.Ins.icmaterial);
            }
        }
    }

    /// <summary>
    /// Random item value in [min, max] that is a multiple of 5, found by redrawing until one fits.
    /// Random.Range's int upper bound is exclusive, hence max + 1. With min 10 and max 30 the
    /// result is 10, 15, 20, 25 or 30. The range must contain a multiple of 5, or the loop never
    /// ends.
    /// </summary>
    public int GetParamItem(int id)
    {
        int min = DataController.Ins.LstItemInfo[id].ParamMin;
        int max = DataController.Ins.LstItemInfo[id].ParamMax;
        int result = 0;
        do
        {
            result = UnityEngine.Random.Range(min, (max + 1));
        } while (result % 5 != 0);

        return result;
    }

    #region shoot Enemy

    /// <summary>
    /// Runs in the throttled batch while shoot is held or auto fire is on, and not during a grenade
    /// throw. Every branch ends in TryShoot. When no enemy is in the attack box, CheckAnimDefault
    /// first restores the gun pose if IsMelee2 is set.
    /// </summary>
    public void CheckAttackEnemy()
    {
        // DeltaDelay drops by this frame's delta on each call.
        DeltaDelay -= Time.deltaTime;
        if (IsAtkBomb == false)
        {
            if (_playerInput.IsShoot || CanvasController.Ins.IsAutoFire)
            {
                RaycastHit2D hit = Physics2D.BoxCast(CheckEnemy.position,
                    new Vector2(AtkSizeX, AtkSizeY), 1, Vector2.zero, 1, LayerEnemy);
                if (hit.collider != null)
                {
                    if (IsMelee)
                    {
                        TryShoot();
                    }
                    else
                    {
                        TryShoot();
                    }
                }
                else
                {
                    CheckAnimDefault();

                    if (IsMelee)
                    {
                        TryShoot();
                    }
                    else
                    {
                        TryShoot();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Acts only while IsMelee2 is true. It clears the flag and restores the crosshare bone,
    /// PosTarget1, PosBull1 and the active gun attachment; slot 0 also regains khansau and goes to
    /// move or idle by IsMove, while slot 1 always goes to idle.
    /// </summary>
    public void CheckAnimDefault()
    {
        if (IsMelee2 == false) return;
        IsMelee2 = false;
        int id0 = PlayerPrefs.GetInt("IdGun0", 0);
        int id1 = PlayerPrefs.GetInt("IdGun1", -1);
        if (WeaponUsed == 0)
        {
            TarGetAnim = Ske.Skeleton.FindBone("crosshare");
            PosTarget = PosTarget1;
            PosBull = PosBull1;
            Ske.Skeleton.SetAttachment("khansau", "khansau");
            Ske.Skeleton.SetAttachment("Gun", "G" + (id0 + 1));
            IsMelee = false;
            if (IsMove)
            {
                PlayAnimation(PlayerConstant.AnimMove, true);
            }
            else
            {
                PlayAnimation("idle", true);
            }
        }
        else if (WeaponUsed == 1)
        {
            TarGetAnim = Ske.Skeleton.FindBone("crosshare");
            PosTarget = PosTarget1;
            PosBull = PosBull1;
            Ske.Skeleton.SetAttachment("Gun", "G" + (id1 + 1));
            IsMelee = false;
            PlayAnimation("idle", true);
        }
    }

    /// <summary>
    /// While the Tutorial pref is 1, every call also runs Tut1Step6. The search box sits in front
    /// of the player by facing, and the enemy nearest the player becomes PosETar.
    /// </summary>
    public void AtkBomb()
    {
        if (PlayerPrefs.GetInt("Tutorial", 1) == 1)
        {
            Tutorial.Ins.Tut1Step6();
        }

        if (IsAtkBomb == false)
        {
            Vector3 pos = new Vector3();
            if (Ske.skeleton.FlipX == false)
            {
                pos = PosCheckNade1.position;
            }
            else
            {
                pos = PosCheckNade2.position;
            }

            RaycastHit2D[] hits = Physics2D.BoxCastAll(pos, new Vector2(15, 5), 1, Vector2.zero, 1,
                LayerEnemy);
            if (hits.Length != 0)
            {
                // Squared distance orders the hits the same as distance does, without a square
                // root.
                float minDist = Mathf.Infinity;
                Vector3 currentPos = transform.position;
                foreach (RaycastHit2D t in hits)
                {
                    Vector3 diff = t.collider.transform.position - currentPos;
                    float curDist = diff.sqrMagnitude;
                    if (curDist < minDist)
                    {
                        minDist = curDist;
                        PosETar = t.collider.transform.position;
                    }
                }
            }
            else
            {
                PosETar = pos;
            }

            StartCoroutine(SpawnBomb());
        }
    }

    /// <summary>
    /// Returns the transform nearest fromThis by squared distance, or null for an empty list.
    /// </summary>
    Transform GetClosestEnemy(List<Transform> enemies, Vector3 fromThis)
    {
        Transform bestTarget = null;
        float closestDistanceSqr = Mathf.Infinity;
        Vector3 currentPosition = fromThis;
        foreach (Transform potentialTarget in enemies)
        {
            Vector3 directionToTarget = potentialTarget.position - currentPosition;
            float dSqrToTarget = directionToTarget.sqrMagnitude;
            if (dSqrToTarget < closestDistanceSqr)
            {
                closestDistanceSqr = dSqrToTarget;
                bestTarget = potentialTarget;
            }
        }

        return bestTarget;
    }

    /// <summary>
    /// Spends one grenade and counts it in MapManager; with none left it exits before IsAtkBomb is
    /// set. The throw plays on track 5 with an empty animation queued after it. The pooled grenade
    /// appears 0.09175 s in, one unit above the player, and IsAtkBomb clears 0.27525 s later, about
    /// 0.37 s in total.
    /// </summary>
    IEnumerator SpawnBomb()
    {
        if (NumNade <= 0)
        {
            yield break;
        }

        SetNumNade(-1);
        MapManager.Ins.Bomb += 1;
        IsAtkBomb = true;
        TrackEntry entry = Ske.AnimationState.SetAnimation(5, PlayerConstant.AnimBomb, false);
        entry.AttachmentThreshold = 1f;
        entry.MixDuration = 0f;
        Ske.state.AddEmptyAnimation(5,0.5f,0.1f).AttachmentThreshold = 1f;
        yield return new WaitForSeconds(0.09175f);
        //spawm bom
        GameObject grenade = PoolManager.Ins.GetObj(PoolManager.Ins.Nade, PoolManager.Ins.GNade, new Vector2());
        grenade.transform.position = transform.position + new Vector3(0, 1);
        // startPos is the same point the grenade is placed at.
        grenade.GetComponent<Grenade>().startPos = transform.position + new Vector3(0, 1);
        yield return new WaitForSeconds(0.27525f);
        IsAtkBomb = false;
    }

    #endregion

    #region function

    #region Player

    /// <summary>
    /// Switches WeaponUsed to the other slot only if that slot holds a gun (id not -1), then swaps
    /// the attachment and stats and shows that slot's rounds; the canvas slot display is refreshed
    /// either way.
    /// </summary>
    public void ChangeGun()
    {
        int id0 = PlayerPrefs.GetInt("IdGun0", 0);
        int id1 = PlayerPrefs.GetInt("IdGun1", -1);
        if (WeaponUsed == 0)
        {
            if (id1 != -1)
            {
                WeaponUsed = 1;
                ChangeAnimGun(id1);
                ChangeInfoGun(id1);
                CanvasController.Ins.SetNumBull(NumArmor1);
            }
        }
        else if (WeaponUsed == 1)
        {
            if (id0 != -1)
            {
                WeaponUsed = 0;
                ChangeAnimGun(id0);
                ChangeInfoGun(id0);
                CanvasController.Ins.SetNumBull(NumArmor0);
            }
        }

        CanvasController.Ins.ChangeGunSlot();
    }

    /// <summary>
    /// Spine event handler hooked in SetAnimDefault. An event named atk 1 fired by the changeweapon
    /// animation performs the same slot swap as ChangeGun, but without refreshing the canvas slot.
    /// </summary>
    private void EventSkill(TrackEntry trackentry, Event e)
    {
        if (e.Data.Name == "atk 1" && trackentry.Animation.name == "changeweapon")
        {
            int id0 = PlayerPrefs.GetInt("IdGun0", 0);
            int id1 = PlayerPrefs.GetInt("IdGun1", -1);
            if (WeaponUsed == 0)
            {
                if (id1 != -1)
                {
                    WeaponUsed = 1;
                    ChangeAnimGun(id1);
                    ChangeInfoGun(id1);
                    CanvasController.Ins.SetNumBull(NumArmor1);
                }
            }
            else if (WeaponUsed == 1)
            {
                if (id0 != -1)
                {
                    WeaponUsed = 0;
                    ChangeAnimGun(id0);
                    ChangeInfoGun(id0);
                    CanvasController.Ins.SetNumBull(NumArmor0);
                }
            }
        }
    }

    /// <summary>
    /// Reapplies the current slot's gun from PlayerPrefs after the saved ids change, and keeps the
    /// rounds already held.
    /// </summary>
    public void ChangeGunBuySeller()
    {
        int id0 = PlayerPrefs.GetInt("IdGun0", 0);
        int id1 = PlayerPrefs.GetInt("IdGun1", -1);
        if (WeaponUsed == 0)
        {
            ChangeAnimGun(id0);
            ChangeInfoGun(id0);
            CanvasController.Ins.SetNumBull(NumArmor0);
        }
        else if (WeaponUsed == 1)
        {
            ChangeAnimGun(id1);
            ChangeInfoGun(id1);
            CanvasController.Ins.SetNumBull(NumArmor1);
        }

        CanvasController.Ins.ChangeGunSlot();
    }

    /// <summary>
    /// Loads Dmg, Firerate, DelayGun and the round counts from the gun's row for its saved level
    /// (level 1 reads row 0); zeroing DeltaDelay means it will not hold back the next shot.
    /// </summary>
    public void ChangeInfoGun(int id)
    {
        List<WeaponInfo> info = GetInfoGun(id);
        int level = DataController.Ins.LstGunsPP[id].Level;
        Dmg = info[level - 1].Damage;
        Firerate = info[level - 1].Firerate;
        DelayGun = info[level - 1].Delay;
        Numbull = info[level - 1].NumberBull;
        MaxNumbull = info[level - 1].NumberBull;
        DeltaNumbull = info[level - 1].NumberBull;
        DeltaDelay = 0;
    }

    /// <summary>
    /// Maps gun ids 0 to 5 to their weapon tables; any other id, including -1 for an empty slot,
    /// gives a new empty list.
    /// </summary>
    public List<WeaponInfo> GetInfoGun(int id)
    {
        List<WeaponInfo> info = new List<WeaponInfo>();
        switch (id)
        {
            case 0:
                info = DataController.Ins.LstWeapon1Info;
                break;
            case 1:
                info = DataController.Ins.LstWeapon2Info;
                break;
            case 2:
                info = DataController.Ins.LstWeapon3Info;
                break;
            case 3:
                info = DataController.Ins.LstWeapon4Info;
                break;
            case 4:
                info = DataController.Ins.LstWeapon5Info;
                break;
            case 5:
                info = DataController.Ins.LstWeapon6Info;
                break;
        }

        return info;
    }

    /// <summary>
    /// Swaps the Gun attachment and resets the aim bone and muzzle points, then replays the track-0
    /// animation that was running, with its loop flag. Guns below level 6 use G plus id + 1, and
    /// level 6 and above add -up, so id 2 at level 6 gives G3-up.
    /// </summary>
    public void ChangeAnimGun(int id)
    {
        string anim = Ske.AnimationName;
        bool loop = Ske.loop;
        TarGetAnim = Ske.Skeleton.FindBone("crosshare");
        PosTarget = PosTarget1;
        PosBull = PosBull1;
        if (DataController.Ins.LstGunsPP[id].Level < 6)
        {
            Ske.Skeleton.SetAttachment("Gun", "G" + (id + 1));
        }
        else
        {
            Ske.Skeleton.SetAttachment("Gun", "G" + (id + 1) + "-up");
        }

        IsMelee = false;
        PlayAnimation(anim, loop);
    }

    public void SetTargetAnim(bool isShootup)
    {
    }

    #endregion

    #region dmg

    /// <summary>
    /// If an enemy in the body box is alive and its NoHitPlayer is false, EnemyHit takes its DmgE
    /// minus Defend.
    /// </summary>
    public void CheckColEnemy()
    {
        RaycastHit2D hit = Physics2D.BoxCast(CheckEnemy.position,
            new Vector2(SizeX, SizeY), 1, Vector2.zero, 1, LayerEnemy);
        if (hit.collider != null)
        {
            if (NoHit == false)
            {
                if (hit.collider.GetComponent<ParentEnemy>() != null)
                {
                    if (hit.collider.GetComponent<ParentEnemy>().IsDie == false &&
                        hit.collider.GetComponent<ParentEnemy>().NoHitPlayer == false)
                    {
                        EnemyHit(hit.collider.GetComponent<ParentEnemy>().DmgE - Defend);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs every frame. Any enemy bullet in the body box is disabled, even during NoHit. Otherwise
    /// SideEffect 1 stuns for TimeSE seconds and SideEffect 2 ends a stun, before damage of Dmg
    /// minus Defend.
    /// </summary>
    public void CheckBullEnemy()
    {
        RaycastHit2D hit = Physics2D.BoxCast(CheckEnemy.position,
            new Vector2(SizeX, SizeY), 1, Vector2.zero, 1, LayerBullEnemy);
        if (hit.collider != null)
        {
            if (NoHit == false)
            {
                BulletE b = hit.collider.GetComponent<BulletE>();
                if (b.SideEffect==1)
                {
                    Stun(b.TimeSE);
                }
                else if (b.SideEffect==2)
                {
                    EndStun();
                }
                EnemyHit(b.Dmg - Defend);
            }

            hit.collider.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Anything on LayerDie in the body box calls TrapHit with 100000, which drops Hp to 0 or below
    /// for any MaxHp under that, unless NoHit is set or the Tutorial pref is 1.
    /// </summary>
    public void CheckDie()
    {
        RaycastHit2D hit = Physics2D.BoxCast(CheckEnemy.position,
            new Vector2(SizeX, SizeY), 1, Vector2.zero, 1, LayerDie);
        if (hit.collider != null)
        {
            TrapHit(100000);
        }
    }

    /// <summary>
    /// Markers are handled only while Tutorial.Ins.Step is below 10. Markers for steps 3, 5 and 7
    /// run their tutorial step, clear input and movement, and call more canvas button handlers with
    /// 1 the later the step. The marker is then disabled so it fires only once.
    /// </summary>
    public void CheckTutorialPos()
    {
        if (Tutorial.Ins.Step >= 10)
        {
            return;
        }
        
        
        
        RaycastHit2D hit = Physics2D.BoxCast(CheckEnemy.position,
            new Vector2(SizeX, SizeY), 1, Vector2.zero, 1, LayerTutorialPos);
        if (hit.collider != null)
        {
            if (hit.collider.GetComponent<TutorialPos>().Step == 3)
            {
                Tutorial.Ins.Tut1Step3();
                _playerInput.ResetInput();
                ResetMove();
                CanvasController.Ins.BtnRightClick(1);
            }
            else if (hit.collider.GetComponent<TutorialPos>().Step == 5)
            {
                Tutorial.Ins.Tut1Step5();
                _playerInput.ResetInput();
                ResetMove();
                CanvasController.Ins.BtnRightClick(1);
                CanvasController.Ins.BtnJumpClick(1);
            }
            else if (hit.collider.GetComponent<TutorialPos>().Step == 7)
            {
                Tutorial.Ins.Tut1Step7();
                _playerInput.ResetInput();
                ResetMove();
                CanvasController.Ins.BtnRightClick(1);
                CanvasController.Ins.BtnJumpClick(1);
                CanvasController.Ins.BtnBombClick(1);
            }

            hit.collider.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Skipped when dead or in NoHit. While the Tutorial pref is 1 (its default), Hp is untouched
    /// but the NoHit reaction still runs. At Hp 0 or below Die is called; otherwise StartNoHit
    /// gives about 0.47 s without hits.
    /// </summary>
    public void EnemyHit(float damage)
    {
        if (IsDie || NoHit)
        {
            return;
        }

        if (PlayerPrefs.GetInt("Tutorial", 1) != 1)
        {
            Hp -= damage;
            CanvasController.Ins.ChangeHealthBar(Hp, MaxHp);
        }

        if (Hp <= 0)
        {
            Die();
        }
        else
        {
            StartCoroutine(StartNoHit());
        }
    }

    /// <summary>
    /// Works like EnemyHit but uses the longer StartNoHitTrap reaction, about 1.07 s of NoHit.
    /// </summary>
    public void TrapHit(float dmg)
    {
        if (IsDie || NoHit)
        {
            return;
        }

        if (PlayerPrefs.GetInt("Tutorial", 1) != 1)
        {
            Hp -= dmg;
            CanvasController.Ins.ChangeHealthBar(Hp, MaxHp);
        }

        if (Hp <= 0)
        {
            Die();
        }
        else
        {
            StartCoroutine(StartNoHitTrap());
        }
    }

    /// <summary>
    /// Saves the track-0 animation, plays AnimHit1 on track 6 and queues an empty animation after
    /// it; after 1.067 s it restores the saved animation and ends NoHit.
    /// </summary>
    IEnumerator StartNoHitTrap()
    {
        string anim = Ske.AnimationName;
        bool loop = Ske.loop;
        NoHit = true;
        CanvasController.Ins.PlayerHit();
        TrackEntry entry = Ske.AnimationState.SetAnimation(6, PlayerConstant.AnimHit1, false);
        entry.AttachmentThreshold = 1f;
        entry.MixDuration = 1.067f;
        Ske.state.AddEmptyAnimation(6, 1.067f, 0.5f).AttachmentThreshold = 1f;
        yield return new WaitForSeconds(1.067f);
        PlayAnimation(anim, loop);
        NoHit = false;
    }

    /// <summary>
    /// Plays AnimHit on track 6 and restores the track-0 animation after 0.267 s; NoHit ends 0.2 s
    /// later, 0.467 s in total. A hit at t=10 keeps NoHit until about t=10.467.
    /// </summary>
    IEnumerator StartNoHit()
    {
        string anim = Ske.AnimationName;
        bool loop = Ske.loop;
        NoHit = true;
        CanvasController.Ins.PlayerHit();
        TrackEntry entry = Ske.AnimationState.SetAnimation(6, PlayerConstant.AnimHit, false);
        entry.AttachmentThreshold = 1f;
        entry.MixDuration = 0.267f;
        Ske.state.AddEmptyAnimation(6, 0.267f, 0f).AttachmentThreshold = 1f;
        yield return new WaitForSeconds(0.267f);
        PlayAnimation(anim, loop);
        yield return new WaitForSeconds(0.2f);
        NoHit = false;
    }

    /// <summary>
    /// Ignores NoHit and starts no reaction, so damage lands on every call; the tutorial and death
    /// rules match EnemyHit.
    /// </summary>
    public void LaserHited(float dmg)
    {
        if (IsDie)
        {
            return;
        }

        if (PlayerPrefs.GetInt("Tutorial", 1) != 1)
        {
            Hp -= dmg;
            CanvasController.Ins.ChangeHealthBar(Hp, MaxHp);
        }

        if (Hp <= 0)
        {
            Die();
        }
    }

    #endregion

    /// <summary>
    /// Fires the active gun. A slot at 0 rounds does nothing, and -1 skips the check. A shot needs
    /// DeltaDelay at 0 or below and more than Firerate seconds since lastShootTime: with Firerate
    /// 0.2 and a shot at 3.0, a call at 3.15 is ignored and one at 3.25 fires.
    /// </summary>
    public void TryShoot()
    {
        int id;
        int numbull;
        if (WeaponUsed == 0)
        {
            id = PlayerPrefs.GetInt("IdGun0", 0);
            numbull = NumArmor0;
        }
        else
        {
            id = PlayerPrefs.GetInt("IdGun1", -1);
            numbull = NumArmor1;
        }

        if (numbull != -1)
        {
            if (numbull <= 0)
            {
                return;
            }
        }

        string anim = null;

        anim = PlayerConstant.AnimShootShort;


        if (DeltaDelay <= 0)
        {
            float time_ = Time.time;
            if (time_ - lastShootTime > Firerate)
            {
                lastShootTime = time_;
                // The shot animation plays on track 2 over the body loop, and an empty animation
                // is queued after it on the same track.
                TrackEntry entry = Ske.AnimationState.SetAnimation(2, anim, false);
                entry.AttachmentThreshold = 1f;
                entry.MixDuration = 0f;
                Ske.state.AddEmptyAnimation(2, 0.5f, 0.1f).AttachmentThreshold = 1f;
                SoundController.Ins.PlaySound(SoundController.Ins.LstSoundWeapon[id]);
                print(id);
                // Shooting up spawns the bullet at 90 degrees with up to 0.1 of sideways jitter,
                // and the muzzle effect 0.8 above PosBull. Otherwise facing decides: 180 degrees
                // with the effect 0.8 to the left, or 0 degrees with it 0.8 to the right, with
                // vertical jitter.
                if (_playerInput.IsShootUp)
                {
                    // In the tutorial at step 7, an upward shot moves to step 8 and calls the
                    // canvas handlers for all five buttons with 1.
                    if (PlayerPrefs.GetInt("Tutorial", 1) == 1 && Tutorial.Ins.Step==7)
                    {
                        Tutorial.Ins.Tut1Step8();
                        _playerInput.ResetInput();
                        ResetMove();
                        CanvasController.Ins.BtnRightClick(1);
                        CanvasController.Ins.BtnJumpClick(1);
                        CanvasController.Ins.BtnBombClick(1);
                        CanvasController.Ins.BtnUpClick(1);
                        CanvasController.Ins.BtnShootClick(1);
                    }
                    PoolManager.Ins.CreatBullP(id,
                        (Vector2) (PosBull.position + new Vector3(UnityEngine.Random.Range(-0.1f, 0.1f), 0)),
                        new Vector3(0, 0, 90));
                    PoolManager.Ins.CreatEffGun(id, 
                        (Vector2) (PosBull.position + new Vector3(0, .8f)),
                        new Vector3(0, 0, 90));
                }
                else
                {
                    if (Ske.skeleton.FlipX)
                    {
                        PoolManager.Ins.CreatBullP(id,
                            (Vector2) (PosBull.position + new Vector3(0, UnityEngine.Random.Range(-0.1f, 0.1f))),
                            new Vector3(0, 0, 180));
                        PoolManager.Ins.CreatEffGun(id, 
                            (Vector2) (PosBull.position + new Vector3(-.8f, 0)),
                            new Vector3(0, 0, 180));
                    }
                    else if (!Ske.skeleton.FlipX)
                    {
                        PoolManager.Ins.CreatBullP(id,
                            (Vector2) (PosBull.position + new Vector3(0, UnityEngine.Random.Range(-0.1f, 0.1f))),
                            new Vector3());
                        PoolManager.Ins.CreatEffGun(id, 
                            (Vector2) (PosBull.position + new Vector3(.8f, 0)),
                            new Vector3());
                    }
                }


                // Only counted slots spend a round; numbull is the local copy shown on the canvas.
                if (WeaponUsed == 0)
                {
                    if (NumArmor0 != -1)
                    {
                        NumArmor0 -= 1;
                        numbull--;
                    }
                }
                else
                {
                    if (NumArmor1 != -1)
                    {
                        NumArmor1 -= 1;
                        numbull--;
                    }
                }

                CanvasController.Ins.SetNumBull(numbull);
                // Counts shots in the burst; when it reaches 0 on a counted slot, DeltaDelay goes
                // to 0 and the counter refills from Numbull.
                DeltaNumbull--;
                if (numbull != -1)
                {
                    if (DeltaNumbull <= 0)
                    {
                        DeltaDelay = 0;
                        DeltaNumbull = Numbull;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Uses the same timing gates and shared lastShootTime as TryShoot, but ignores ammo and plays
    /// AnimCanchien on track 3. The damage itself comes from HitMeleeRoutine.
    /// </summary>
    public void TryMelee()
    {
        int id;
        if (WeaponUsed == 0)
        {
            id = PlayerPrefs.GetInt("IdGun0", 0);
        }
        else
        {
            id = PlayerPrefs.GetInt("IdGun1", -1);
        }

        string anim = null;
        anim = PlayerConstant.AnimCanchien;
        if (DeltaDelay <= 0)
        {
            float time_ = Time.time;
            if (time_ - lastShootTime > Firerate)
            {
                lastShootTime = time_;
                TrackEntry entry = Ske.AnimationState.SetAnimation(3, anim, false);
                entry.AttachmentThreshold = 1f;
                entry.MixDuration = 0.5f;
                Ske.state.AddEmptyAnimation(3, 0.533f, 0).AttachmentThreshold = 1f;
                SoundController.Ins.PlaySound(SoundController.Ins.LstSoundWeapon[id]);


                DeltaNumbull--;

                if (DeltaNumbull <= 0)
                {
                    DeltaDelay = 0;
                    DeltaNumbull = Numbull;
                }

                StartCoroutine(HitMeleeRoutine());
            }
        }
    }

    public IEnumerator HitMeleeRoutine()
    {
        // Damage lands 0.533 s after the swing starts.
        yield return new WaitForSeconds(0.533f);
        int id = PlayerPrefs.GetInt("IdGun0", 0);
        int id2 = PlayerPrefs.GetInt("IdGun1", -1);
        RaycastHit2D[] hits={};
        // Hits every enemy in a 3 by 2 box centred on the player, on both sides, with Dmg each.
        hits = Physics2D.BoxCastAll(transform.position, new Vector3(3, 2), 1,
            Vector2.zero, 1,
            LayerEnemy);

        for (int i = 0; i < hits.Length; i++)
        {
            if (hits[i].collider != null)
            {
                //tao hit effect
                
                PoolManager.Ins.CreatEffNew(1, hits[i].transform.position,
                    new Vector3());
                hits[i].collider.GetComponent<ParentEnemy>().PlayerMeleeHit(Dmg);
            }
        }
        yield return new WaitForSeconds(0.1835f);
    }
    /// <summary>
    /// Works like HitMeleeRoutine but waits 0.1835 s and uses the damage passed in.
    /// </summary>
    public IEnumerator HitMelee2Routine(float dmg)
    {
        yield return new WaitForSeconds(0.1835f);
        RaycastHit2D[] hits=new RaycastHit2D[0]; 
        hits = Physics2D.BoxCastAll(transform.position, new Vector3(3, 2), 1,
            Vector2.zero, 1,
            LayerEnemy);
        for (int i = 0; i < hits.Length; i++)
        {
            if (hits[i].collider != null)
            {
                PoolManager.Ins.CreatEffNew(1, hits[i].transform.position,
                    new Vector3());
                hits[i].collider.GetComponent<ParentEnemy>().PlayerMeleeHit(dmg);
            }
        }
    }

    #endregion
    /// <summary>
    /// Set by Stun and cleared by EndStun; while true, ConfirmAnimation does nothing.
    /// </summary>
    public bool IsStun;

    /// <summary>
    /// A new stun cancels the pending EndStun and schedules a fresh one, so the latest call sets
    /// the end: Stun(3) at t=0 then Stun(1) at t=2.5 ends at t=3.5.
    /// </summary>
    public void Stun(float timeStun = 3)
    {
        CancelInvoke(nameof(EndStun));
        IsStun = true;
        Invoke(nameof(EndStun), timeStun);
    }

    public void EndStun()
    {
        CancelInvoke(nameof(EndStun));
        IsStun = false;
    }

    /// <summary>
    /// Editor gizmos for the side, feet, grenade-search and magnet boxes, drawn at the same sizes
    /// the casts use.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawCube(CheckLeft.position, new Vector3(X, Y));
        Gizmos.color = Color.red;
        Gizmos.DrawCube(CheckRight.position, new Vector3(X, Y));
        Gizmos.color = Color.red;
        Gizmos.DrawCube(CheckGround.position, new Vector3(.5f, .1f));
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireCube(PosCheckNade1.position, new Vector3(15, 5));
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireCube(PosCheckNade2.position, new Vector3(15, 5));
        Gizmos.color = Color.cyan;
        Gizmos.DrawWireCube(transform.position + new Vector3(0, -.3f), new Vector3(2f, .5f));
    }

    /// <summary>
    /// Facing follows the sign of axis. Movement is blocked when the box on that side touches
    /// ground, unless the collider is named xuyen. When allowed, the player moves axis times
    /// SpeedMove times delta: axis 1 with SpeedMove 3 at 60 fps moves 0.05 units a frame. An axis
    /// of 0 stops movement.
    /// </summary>
    public void Move(float axis)
    {
        RaycastHit2D hit = Physics2D.BoxCast(CheckLeft.position,
            new Vector2(X, Y), 1, Vector2.zero, 1, LayerGround);
        RaycastHit2D hit2 = Physics2D.BoxCast(CheckRight.position,
            new Vector2(X, Y), 1, Vector2.zero, 1, LayerGround);
        if (axis < 0)
        {
            Ske.skeleton.FlipX = true;
            if (hit.collider != null)
            {
                if (hit.collider.gameObject.name == "xuyen")
                {
                    IsMove = true;
                }
                else
                {
                    IsMove = false;
                }
            }
            else
            {
                IsMove = true;
            }
        }
        else if (axis > 0)
        {
            Ske.skeleton.FlipX = false;
            if (hit2.collider != null)
            {
                if (hit2.collider.gameObject.name == "xuyen")
                {
                    IsMove = true;
                }
                else
                {
                    IsMove = false;
                }
            }
            else
            {
                IsMove = true;
            }
        }
        else
        {
            IsMove = false;
        }

        Vector2 move = new Vector2(axis, 0);
        if (IsMove)
        {
            transform.Translate(move * SpeedMove * Time.deltaTime);
        }
    }

    public void ResetMove()
    {
        IsMove = false;
    }

    /// <summary>
    /// Switches the body to the move loop unless dead, stunned, won or jumping, and first stops a
    /// pending landing sequence so it cannot later replace the move loop with idle.
    /// </summary>
    public void ConfirmAnimation()
    {
        if (IsDie) return;
        if (IsStun) return;
        if (IsWin) return;
        if (IsJump) return;
        
        if (_coroutineMove != null) StopCoroutine(_coroutineMove);
        PlayAnimation(PlayerConstant.AnimMove, true);
    }
    
    private Coroutine _coroutineMove;
    /// <summary>
    /// Only the call that brings the count to 1 launches. Velocity is zeroed before the impulse so
    /// jump height does not depend on earlier motion, and Jumpdown switches to AnimJump2 0.5 s
    /// later.
    /// </summary>
    public void Jump()
    {

        _countjump++;
        if (_countjump == 1)
        {
            IsJump = true;
            PlayAnimation(PlayerConstant.AnimJump1, false);
            _rigd.velocity = Vector2.zero;
            _rigd.AddForce(new Vector2(0, JumpForce1), ForceMode2D.Impulse );
            Invoke(nameof(Jumpdown), 0.5f);
        }
    }

    void Jumpdown()
    {
        PlayAnimation(PlayerConstant.AnimJump2, false);
    }

    /// <summary>
    /// A collision with ground, boxitem or boxfly counts as landing only if IsGround was already
    /// set by Update's feet cast. It cancels Jumpdown, clears track 0, then plays the move loop or
    /// AnimJump3 followed by idle after 0.133 s, keeping that coroutine so ConfirmAnimation can
    /// stop it.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision2d)
    {
        if (IsDie)
        {
            return;
        }

        if (collision2d.gameObject.tag == "ground" || collision2d.gameObject.tag == "boxitem" ||
            collision2d.gameObject.tag == "boxfly")
        {
            if (IsGround)
            {
                IsJump = false;
                if (IsMove)
                {
                    CancelInvoke(nameof(Jumpdown));
                    Ske.state.ClearTrack(0);
                    PlayAnimation(PlayerConstant.AnimMove, true);
                }
                else
                {
                    CancelInvoke(nameof(Jumpdown));
                    Ske.state.ClearTrack(0);
                    _coroutineMove = StartCoroutine(PlayTwoAnimation(PlayerConstant.AnimJump3, PlayerConstant.AnimIdle,
                        0.133f));

                }
            }
        }
    }


    /// <summary>
    /// A trigger tagged Die kills at once, bypassing Hp, NoHit and the tutorial rule.
    /// </summary>
    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.tag == "Die")
        {
            if (!IsDie)
            {
                Die();
            }
        }
    }

    /// <summary>
    /// The IsDie guard makes this run once per life. It stops every coroutine (hit, power-up,
    /// landing) and unparents the player before starting RoutineDie.
    /// </summary>
    void Die()
    {
        if (!IsDie)
        {
            IsDie = true;
            transform.SetParent(null);
            StopAllCoroutines();
            StopCoroutine(RoutineDie());
            StartCoroutine(RoutineDie());
        }
    }

    /// <summary>
    /// Plays the death effect and hides the skeleton after 0.3 s; 1.5 s later it picks a screen.
    /// Idmap 0 shows the win screen once, and a Tutorial pref of 4 shows game over. Otherwise four
    /// or more revives give game over and fewer give continue: after a third revive Revive is 3 and
    /// continue is offered, but after a fourth the next death ends the game.
    /// </summary>
    IEnumerator RoutineDie()
    {
        EffDie.gameObject.SetActive(true);
        EffDie.Play();
        yield return new WaitForSeconds(.3f);
        Ske.gameObject.SetActive(false);
        SoundController.Ins.PlaySound(SoundController.Ins.pldie);
        yield return new WaitForSeconds(1.5f);
        if (PlayerPrefs.GetInt("Idmap", 0) == 0)
        {
            if (IsWin == false)
            {
                IsWin = true;
                CanvasController.Ins.ShowWin();
            }
        }
        else if (PlayerPrefs.GetInt("Tutorial", 1) == 4)
        {
            CanvasController.Ins.ShowGameOver();
        }
        else
        {
            if (MapManager.Ins.Revive >= 4)
            {
                CanvasController.Ins.ShowGameOver();
            }
            else
            {
                CanvasController.Ins.ShowContinue();
            }
        }
    }

    public void SetSkin(string nameSkin)
    {
    }

    /// <summary>
    /// Every body animation goes through track 0, replacing whatever was playing there.
    /// </summary>
    public void PlayAnimation(string nameAnimation, bool isloop)
    {
        Ske.state.SetAnimation(0, nameAnimation, isloop);
    }

    /// <summary>
    /// Plays aniStart once, then switches to aniEnd looping after time seconds.
    /// </summary>
    IEnumerator PlayTwoAnimation(string aniStart, string aniEnd, float time)
    {
        PlayAnimation(aniStart, false);
        yield return new WaitForSeconds(time);
        PlayAnimation(aniEnd, true);
    }

    /// <summary>
    /// Plays aniStart, then switches to aniEnd after time seconds; neither loops.
    /// </summary>
    IEnumerator PlayTwoAnimationNoLoop(string aniStart, string aniEnd, float time)
    {
        PlayAnimation(aniStart, false);
        yield return new WaitForSeconds(time);
        PlayAnimation(aniEnd, false);
    }

    /// <summary>
    /// Minimum seconds between shots or melee swings; ChangeInfoGun overwrites it.
    /// </summary>
    public float Firerate = .5f;
    public float atkInterval = .5f;
}

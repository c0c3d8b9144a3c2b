/*
 * Drives a Spine-animated flying enemy. It drifts toward a point beside and above the player,
 * faces the player, and shoots on a repeating timer. OnEnable waits for the skeleton, hooks the
 * "atk" animation event and schedules Shoot every 3 s. Shoot plays the attack animation and fires
 * a three-round aimed burst, while the animation's "atk" event fires one extra straight bullet.
 * Init resets stats and clears pending invokes and transform tweens; OnDisable cancels the
 * schedule.
 */
using DG.Tweening;
using Spine;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy12 : ParentEnemy
{
    public bool IsSeePlayer;
    public float SzCheckPlayerX;
    public float SzCheckPlayerY;
    public Transform PosCheckPlayer;
    public Vector3 OldPos;
    public Transform BullPos;
    public bool IsCamera;
    private void OnEnable()
    {
        StartCoroutine(WaitSke());
    }
    IEnumerator WaitSke()
    {
        yield return new WaitUntil(() => Ani);

        Ani.skeleton.SetToSetupPose();
        Ani.ClearState();
        Ani.state.SetAnimation(0, "aim", false);
        Target = Ani.Skeleton.FindBone("crosshare");
        PlayAnimation("move", true);
        // Removing the handler before adding it keeps repeated enables from registering EventSkill
        // twice and doubling the event bullets.
        Ani.AnimationState.Event -= EventSkill;
        Ani.AnimationState.Event += EventSkill;
        // The first Shoot comes 4 s after setup, then one every 3 s.
        InvokeRepeating("Shoot", 4, 3);
    }
    public override void Init()
    {
        CancelInvoke();
        transform.DOKill();
        Rigd = GetComponent<Rigidbody2D>();
        BGController.Instance.Check.Add(this.transform);
        IsDie = false;
        int index = PlayerPrefs.GetInt("Idmap", 0);
        LvMin = DataController.Ins.LstLevelInfo[index].LvEMin;
        LvMax = DataController.Ins.LstLevelInfo[index].LvEMax;
        // The level index is inclusive and 0-based: LvMin 2 and LvMax 5 give 1–4, shifted by 3 or
        // 6 for higher difficulty, so LstDataE12 must reach LvMax+5 entries.
        lve = Random.Range(LvMin, LvMax + 1) - 1;
        int diff = PlayerPrefs.GetInt("Difficult", 0);
        if (diff == 1)
        {
            lve += 3;
        }
        else if (diff == 2)
        {
            lve += 6;
        }
        MaxHp = DataController.Ins.LstDataE12[lve].HP;
        Hp = MaxHp;
        DmgE = DataController.Ins.LstDataE12[lve].Damage;
        Speed = DataController.Ins.LstDataE12[lve].Speed * 0.67f;
        Cooldown = DataController.Ins.LstDataE12[lve].Cooldown;
        Exp = DataController.Ins.LstDataE12[lve].Exp;
        NoHit = false;
        IsHited = false;
        TimeHited = 0;

        // Reset visual HP bar
        if (HpBarImg != null)
        {
            HpBarImg.DOKill();
            HpImg.DOKill();
            HpBarImg.color = Color.clear;
            HpImg.color = Color.clear;
            HpImg.transform.localScale = Vector3.one;
        }
        IsDie = false;
        Hp = MaxHp;
        NoHit = false;
    }
    private void EventSkill(TrackEntry trackentry, Spine.Event e)
    {
        if (e.Data.Name == "atk")
        {
            // Exact comparison works because Update sets the scale to exactly 1 or -1: scale 1
            // fires bullet type 6 at 0°, scale -1 at 180°.
            if (1 == transform.localScale.x)
            {
                PoolManager.Ins.CreatBullE(6, BullPos.position, Quaternion.Euler(0, 0, 0), DmgE, 0, 0, default);
            }
            else if (-1 == transform.localScale.x)
            {
                PoolManager.Ins.CreatBullE(6, BullPos.position, Quaternion.Euler(0, 0, 180), DmgE, 0, 0, default);
            }
            SoundController.Ins.PlaySound(SoundController.Ins.e8shoot, 1);
        }
    }
    public override void Update()
    {
        if (IsDie)
        {
            return;
        }
        // Player bullets are checked only while the enemy is within 4.6 units above or below the
        // camera's y.
        if (transform.position.y < (Camera.main.transform.position.y + 4.6f) && transform.position.y > (Camera.main.transform.position.y - 4.6f))
        {
            CheckBulletPlayer();
        }
        // TimeHited counts down each frame, and IsHited is cleared once it reaches zero.
        if (TimeHited > 0)
        {
            TimeHited -= Time.deltaTime;
        }
        else IsHited = false;
        // The enemy moves at 1 unit per second. With the enemy at (5,0) and the player at (0,0),
        // the distance is 5 > 2, so it heads for (3,2). MoveTowards never overshoots, and the side
        // (+3 or -3) follows which side of the player the enemy is on.
        float step = 1 * Time.deltaTime;
        if ((transform.position - PlayerCrl.Ins.transform.position).magnitude > 2f)
        {
            if (transform.position.x >= PlayerCrl.Ins.transform.position.x)
            {
                transform.position = Vector3.MoveTowards(transform.position, PlayerCrl.Ins.transform.position + new Vector3(3, 2), step);
            }
            else
            {
                transform.position = Vector3.MoveTowards(transform.position, PlayerCrl.Ins.transform.position + new Vector3(-3, 2), step);
            }
        }
        // Scale 1 when right of the player, mirrored when left; EventSkill relies on these exact
        // values.
        if (transform.position.x > PlayerCrl.Ins.transform.position.x)
        {
            transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            transform.localScale = new Vector3(-1, 1, 1);
        }
        if (Target != null && PlayerCrl.Ins.transform.position.y < transform.position.y)
        {
            Vector3 tar = Ani.transform.InverseTransformPoint(PlayerCrl.Ins.transform.position);
        }
    }

    public void Shoot()
    {
        StartCoroutine(PlayTwoAnimationLoop("attack", "move", 0.4f));
        StartCoroutine(SpawnBullet());
    }
    IEnumerator SpawnBullet()
    {
        // Three aimed bullets leave at 0.2, 0.3 and 0.4 s after Shoot.
        yield return new WaitForSeconds(0.2f);
        for (int i = 0; i < 3; i++)
        {
            PoolManager.Ins.CreatBullE(0, BullPos.position, BasicMethod.GetAngle(BullPos.gameObject, TargetObj, 0), DmgE, 0, 0, default);
            yield return new WaitForSeconds(0.1f);
        }
    }
    private void OnDisable()
    {
        // Cancelling here stops the 3 s Shoot schedule from continuing while the enemy is
        // disabled.
        CancelInvoke();
    }
}

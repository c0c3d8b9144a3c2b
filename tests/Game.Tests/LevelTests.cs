// Level select, a campaign level played by device commands, the win popup and the debug gun panel
// (jobs J15, J16, J17, J24), and the rules they rest on.
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelTests
{
    /// <summary>From home through the level select (level ID of the list) into scene 2.</summary>
    static Play StartLevel(int id = 0, string gunSlot2 = null)
    {
        Play play = Play.AtHome();
        // gunSlot2 is parsed as an int and saved as IdGun1 before the campaign list opens.
        // LevelItemCs#{id} picks the id-th list item, the x2 damage offer is declined, and 2 s let
        // scene 2 load.
        if (gunSlot2 != null) PlayerPrefs.SetInt("IdGun1", int.Parse(gunSlot2));
        play.Run("tap HomeCtrl.BtnCampaignOnClick", "wait 0.5", $"tap LevelItemCs#{id}.BtnLevelOnClick",
            "tap SelectLvCtrl.BtnStartOnClick", "tap SelectLvCtrl.BtnNoX2Dmg", "wait 2");
        return play;
    }

    [Fact]
    public void LevelSelectRefusesLockedLevelsAndStartsTheChosenOne()
    {
        using Play play = Play.AtHome();
        // The second boss level is locked until the first is beaten.
        play.Run("tap HomeCtrl.BtnBossOnClick", "wait 0.5", "tap LevelItemCs#1.BtnLevelOnClick");
        // Tapping the locked item changes nothing: Idmap stays 0 and Level stays 1.
        Assert.Equal((0, 1), (PlayerPrefs.GetInt("Idmap"), PlayerPrefs.GetInt("Level")));
        string shown = play.Run("tap SelectLvCtrl.BtnBackOnClick", "wait 0.1", "tap HomeCtrl.BtnCampaignOnClick", "wait 0.5", "show");
        // Opening the campaign list sets Idmap to 1 and shows the first mission's text.
        Assert.Contains("LstTxtMission0: Complete the level", shown);
        Assert.Equal(1, PlayerPrefs.GetInt("Idmap"));
        // Item 2 is still locked on a new profile, so the tap leaves Idmap at 1.
        play.Run("tap LevelItemCs#2.BtnLevelOnClick");
        Assert.Equal(1, PlayerPrefs.GetInt("Idmap"));
        // ChangeMode's argument is what gets saved as Difficult.
        play.Run("tap SelectLvCtrl.ChangeMode 1");
        Assert.Equal(1, PlayerPrefs.GetInt("Difficult"));
        play.Run("tap SelectLvCtrl.ChangeMode 0", "tap LevelItemCs#0.BtnLevelOnClick");
        // Level is Idmap + 1 in these checks: Idmap 0 gives Level 1 here, and Idmap 2 gives Level
        // 3 after Next further down.
        Assert.Equal((0, 1, 1), (PlayerPrefs.GetInt("Idmap"), PlayerPrefs.GetInt("Stage"), PlayerPrefs.GetInt("Level")));
        play.Run("tap SelectLvCtrl.BtnStartOnClick");
        // Start first shows the x2 damage offer. Declining it loads build index 2 with Stage 1,
        // Level 1 and three enemies.
        Assert.True(SelectLvCtrl.Ins.PopupX2Dmg.activeSelf);
        play.Run("tap SelectLvCtrl.BtnNoX2Dmg", "wait 2");
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal((1, 1), (MapManager.Ins.Stage, MapManager.Ins.Level));
        Assert.Equal(3, MapManager.Ins.NumEnemyMax);
    }

    [Fact]
    public void SkipOpensTheShopWhenGemsAreShortPaysAThreeStarLevelAndBackCloses()
    {
        using Play play = Play.AtHome();
        MissionCampaign done = DataController.Ins.LstMissionCampaign[0];
        // Setting all three normal stars of mission 0 and a coin reward of 7 is what makes the
        // level offer Skip.
        done.Star1Normal = done.Star2Normal = done.Star3Normal = true;
        done.CoinNormal = 7;
        play.Run("tap HomeCtrl.BtnCampaignOnClick", "wait 0.5", "tap LevelItemCs#0.BtnLevelOnClick");
        Assert.True(SelectLvCtrl.Ins.BtnSkip.activeSelf);
        // With 0 gems, Skip opens the shop instead of paying.
        play.Run("tap SelectLvCtrl.BtnSkipClick", "wait 0.1");
        Assert.NotNull(Object.FindObjectOfType<ShopCtrl>());
        Assert.Equal(0, PlayerPrefs.GetInt("Gem"));
        play.Run("tap HomeCtrl.BtnAddCoinGemOnClick");
        int gem = PlayerPrefs.GetInt("Gem"), coin = PlayerPrefs.GetInt("Coin");
        // Once the coin-gem button has paid out, Skip costs 2 gems and pays the mission's 7 coins.
        play.Run("tap SelectLvCtrl.BtnSkipClick");
        Assert.Equal((gem - 2, coin + 7), (PlayerPrefs.GetInt("Gem"), PlayerPrefs.GetInt("Coin")));
        // Claim, then Back, closes the level select entirely.
        play.Run("tap SelectLvCtrl.BtnClaimSkipClick", "tap SelectLvCtrl.BtnBackOnClick", "wait 0.1");
        Assert.Null(Object.FindObjectOfType<SelectLvCtrl>());
    }

    [Fact]
    public void CampaignLevelIsPlayedFromSpawnToWin()
    {
        using Play play = StartLevel();
        PlayerCrl player = PlayerCrl.Ins;
        Assert.True(player.IsGround);
        play.PlayToWin();
        Assert.True(player.IsWin);
        Assert.Equal(3, MapManager.Ins.NumEKill);
        Assert.True(PlayerPrefs.GetInt("Coin") > 0);
        // Saved Coin equals CoinCollect, so on this fresh profile every coin came from the level.
        Assert.Equal(PlayerPrefs.GetInt("Coin"), MapManager.Ins.CoinCollect);
        Assert.True(player.NumArmor0 < player.MaxNumArmor0);
        Assert.True(DataController.Ins.LstPlayersPP[0].Exp > 0);
        // The player passed a checkpoint beyond x 19 on the way to the win.
        Assert.True(player.CheckPointPos.x > 19);
        Assert.Equal(0, MapManager.Ins.NumBox);
        Assert.NotNull(PopupWinCtrl.Ins);
    }

    [Fact]
    public void BoxesBreakUnderFireAndDropAPowerUpAndAmmo()
    {
        using Play play = StartLevel();
        // Firing for 0.8 s from the spawn leaves NumBox at 1 and spends ammo. Walking right 2.4 s
        // then reaches the drop, which turns power-up on and refills ammo to the maximum.
        play.Run("tap PlayerInput.ShootDown", "wait 0.8", "tap PlayerInput.ShootUp");
        Assert.Equal(1, MapManager.Ins.NumBox);
        Assert.True(PlayerCrl.Ins.NumArmor0 < PlayerCrl.Ins.MaxNumArmor0);
        play.Run("down RightArrow", "wait 2.4", "up RightArrow");
        Assert.True(PlayerCrl.Ins.IsPowerUp);
        Assert.Equal(PlayerCrl.Ins.MaxNumArmor0, PlayerCrl.Ins.NumArmor0);
    }

    [Fact]
    public void WallStopsTheWalkAndAJumpClearsIt()
    {
        using Play play = StartLevel();
        // With auto-fire on and right held, the walk stops at the wall between x 21 and 22.3. The
        // extra second shows the wall holds.
        play.Run("tap CanvasController.BtnAutoFire", "down RightArrow", "wait 9");
        float x = PlayerCrl.Ins.transform.position.x;
        Assert.InRange(x, 21, 22.3f);
        play.Run("wait 1");
        Assert.Equal(x, PlayerCrl.Ins.transform.position.x);
        // J jumps: the player leaves the ground, then lands past x 23.5, beyond the wall.
        play.Run("down J", "wait 0.2", "up J");
        Assert.False(PlayerCrl.Ins.IsGround);
        play.Run("wait 1");
        Assert.True(PlayerCrl.Ins.IsGround);
        Assert.True(PlayerCrl.Ins.transform.position.x > 23.5f);
    }

    [Fact]
    public void BulletTakesTheGunDamageFromAnEnemyWhoShootsBack()
    {
        using Play play = StartLevel();
        // Break the two boxes first, then step forward and fire one shot at the enemies.
        play.Run("tap PlayerInput.ShootDown", "wait 0.8", "tap PlayerInput.ShootUp", "down RightArrow", "wait 1.2", "up RightArrow", "wait 0.5");
        Enemy1[] enemies = Object.FindObjectsOfType<Enemy1>();
        float hp = 0;
        // Summing Hp over every Enemy1 before and after one short burst makes the difference
        // exactly one hit of weapon 0's Damage, whichever enemy took it.
        foreach (Enemy1 e in enemies) hp += e.Hp;
        play.Run("tap PlayerInput.ShootDown", "wait 0.2", "tap PlayerInput.ShootUp", "wait 1");
        foreach (Enemy1 e in enemies) hp -= e.Hp;
        Assert.Equal(DataController.Ins.LstWeapon1Info[0].Damage, hp);
        play.Run("wait 2");
        // Two more seconds let an enemy fire back, so Hp is at most MaxHp minus one DmgE.
        Assert.True(PlayerCrl.Ins.Hp <= PlayerCrl.Ins.MaxHp - enemies[0].DmgE);
    }

    [Fact]
    public void GrenadeKillsAnEnemyAndTheSecondSlotSwapsGuns()
    {
        using Play play = StartLevel(0, "1");
        play.Run("tap PlayerInput.ChangerGun");
        // ChangerGun switches to slot 1. Grenade is read with a default of 5 in case it is unset.
        Assert.Equal(1, PlayerCrl.Ins.WeaponUsed);
        int nade = PlayerPrefs.GetInt("Grenade", 5);
        play.Run("down RightArrow", "wait 1.5", "up RightArrow", "tap CanvasController.BtnBombOnClick", "wait 1.5");
        // One bomb after a 1.5 s walk lowers the saved count by one and kills one enemy.
        Assert.Equal(nade - 1, PlayerPrefs.GetInt("Grenade"));
        Assert.Equal(1, MapManager.Ins.Bomb);
        Assert.Equal(1, MapManager.Ins.NumEKill);
    }

    [Fact]
    public void JoystickPushedUpAimsUpAndAKeyReleasedWhileStunnedStopsTheWalk()
    {
        using Play play = StartLevel();
        // Moving the thumb 100 up and running CheckJoystick directly is enough to set IsShootUp.
        PlayerInput.Ins.Thumb.localPosition = new Vector3(0, 100);
        play.Run("tap PlayerInput.CheckJoystick", "wait 0.2");
        Assert.True(PlayerInput.Ins.IsShootUp);

        // Boss1's stun of 1 s comes while right is held, and right is released during it.
        play.Run("down RightArrow", "wait 0.3", "tap PlayerCrl.Stun 1", "wait 0.3", "up RightArrow", "wait 1");
        // Once the stun is over, x must not change for a second. A release during the stun has to
        // stop the walk.
        float x = PlayerCrl.Ins.transform.position.x;
        play.Run("wait 1");
        Assert.Equal(x, PlayerCrl.Ins.transform.position.x);
        // The same with the on-screen arrow.
        play.Run("tap PlayerInput.MoveRightDown", "wait 0.3", "tap PlayerCrl.Stun 1", "wait 0.3", "tap PlayerInput.MoveRight_Up", "wait 1");
        x = PlayerCrl.Ins.transform.position.x;
        play.Run("wait 1");
        Assert.Equal(x, PlayerCrl.Ins.transform.position.x);
    }

    [Fact]
    public void ThornTrapLowersHp()
    {
        using Play play = StartLevel();
        // Standing on the thorn (x 17.3) for longer than its cycle of 7.4 s.
        play.Run("tap CanvasController.BtnAutoFire", "down RightArrow", "wait 5.8", "up RightArrow");
        // A 5.8 s walk with auto-fire ends on the thorn. Eight seconds there is past one full
        // cycle, so at least one hit lands whatever phase the trap was in.
        Assert.InRange(PlayerCrl.Ins.transform.position.x, 16.8f, 17.8f);
        float hp = PlayerCrl.Ins.Hp;
        play.Run("wait 8");
        Assert.True(PlayerCrl.Ins.Hp < hp);
    }

    [Fact]
    public void ARevivePastTheCheckpointStandsThereAndPlaysOnToTheWin()
    {
        using Play play = StartLevel(1);
        // TrapHit 100000 kills the player after the checkpoint. The video revive puts the player
        // exactly at CheckPointPos.
        play.Run("tap CanvasController.BtnAutoFire", "down RightArrow", "wait 8", "up RightArrow", "tap PlayerCrl.TrapHit 100000", "wait 2.5",
            "tap PopupContinue.BtnVideoOnclick", "wait 1");
        Assert.True(PlayerCrl.Ins.CheckPointPos.x > 19);
        Assert.Equal(PlayerCrl.Ins.CheckPointPos, PlayerCrl.Ins.transform.position);
        play.PlayToWin();
        Assert.True(PlayerCrl.Ins.IsWin);
    }

    [Fact]
    public void WinSavesStarsAndNextReplayHomeWork()
    {
        using Play play = StartLevel(1);
        play.PlayToWin();
        // The win saves Star1 for mission 1 and unlocks level 2, both in memory and in the
        // LevelData JSON.
        Assert.True(DataController.Ins.LstMissionCampaign[1].Star1Normal);
        Assert.True(DataController.Ins.LstLvPP[2].UnlockNormal);
        Assert.True(JsonHelper.FromJson<LevelProperties>(PlayerPrefs.GetString("LevelData"))[2].UnlockNormal);
        play.Run("tap PopupWinCtrl.BtnNextOnClick", "wait 1");
        Assert.Equal((2, 1, 3), (PlayerPrefs.GetInt("Idmap"), MapManager.Ins.Stage, MapManager.Ins.Level));
        play.PlayToWin();
        // Restart replays the same level 3 with IsWin cleared.
        play.Run("tap PopupWinCtrl.BtnRestartOnClick", "wait 1");
        Assert.Equal(3, MapManager.Ins.Level);
        Assert.False(PlayerCrl.Ins.IsWin);
        play.PlayToWin();
        // Home loads build index 1 after four seconds.
        play.Run("tap PopupWinCtrl.BtnHomeOnClick", "wait 4");
        Assert.NotNull(HomeCtrl.Ins);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void CrazyWinKeepsItsBestExpApartFromHard()
    {
        using Play play = Play.AtHome();
        // In mode 2, the win sets Star3Crazy and stores this run's exp as ExpCrazy, while ExpHard
        // stays 0.
        play.Run("tap HomeCtrl.BtnCampaignOnClick", "wait 0.5", "tap SelectLvCtrl.ChangeMode 2", "tap LevelItemCs#0.BtnLevelOnClick",
            "tap SelectLvCtrl.BtnStartOnClick", "tap SelectLvCtrl.BtnNoX2Dmg", "wait 2");
        play.PlayToWin();
        MissionCampaign done = DataController.Ins.LstMissionCampaign[0];
        Assert.True(done.Star3Crazy);
        Assert.Equal((MapManager.Ins.ExpCollect, 0f), (done.ExpCrazy, done.ExpHard));
    }

    [Fact]
    public void MissionCheckGivesAStarOnlyWhenEveryRequirementIsMet()
    {
        using Play play = StartLevel();
        MapManager m = MapManager.Ins;
        // The stars are cleared and the counts set by hand, so CheckMisssion judges only these.
        // With 1 kill and 1 revive only star 1 is given; 2 kills adds star 2; 0 revives adds star
        // 3.
        m.Star1 = m.Star2 = m.Star3 = false;
        m.NumEKill = 1;
        m.Revive = 1;
        m.CheckMisssion();
        Assert.Equal((true, false, false), (m.Star1, m.Star2, m.Star3));
        m.NumEKill = 2;
        m.CheckMisssion();
        Assert.Equal((true, true, false), (m.Star1, m.Star2, m.Star3));
        m.Revive = 0;
        m.CheckMisssion();
        Assert.True(m.Star3);
    }

    [Fact]
    public void DebugPanelChangesGunAndHeroLevels()
    {
        using Play play = StartLevel();
        // SelectGun LstBtn2 picks gun 2. Up, up, down from level 1 leaves it at 2, saved in
        // GunsData, and BtnUpLvPlayer raises hero 0 to level 2.
        play.Run("tap CanvasController.BtnHack", "tap HackCs.SelectGun LstBtn2", "tap HackCs.BtnUpLvSlot1", "tap HackCs.BtnUpLvSlot1",
            "tap HackCs.BtnBtnDownLvSlot1", "tap HackCs.BtnUpLvPlayer");
        Assert.Equal(2, DataController.Ins.LstGunsPP[2].Level);
        Assert.Contains("\"Level\":2", PlayerPrefs.GetString("GunsData"));
        Assert.Equal(2, DataController.Ins.LstPlayersPP[0].Level);
        // Exit must hide the debug panel again.
        play.Run("tap HackCs.Exit");
        Assert.False(CanvasController.Ins.PanelHack.activeSelf);
    }
}

/*
 * Drives the home screen's weapon, crafting and hero menus by tapping their handlers through Play,
 * then checks spent currency, levels and unlocks in both DataController's lists and PlayerPrefs.
 * Play.AtHome starts with 0 coins and 0 gems, and the sums below show each tap of the add button
 * gives 20 coins and 10 gems.
 */
using UnityEngine;
using Xunit;

public class UpgradeTests
{
    static DataController DC => DataController.Ins;

    [Fact]
    public void WeaponsUpgradeBuyEquipAndUnlockByVideo()
    {
        using Play play = Play.AtHome();
        // Two taps give 40 coins, and the upgrade costs 10, leaving 30. It also raises gun 0 to
        // level 2, which lifts the damage text from 10 to 12.
        play.Run("tap HomeCtrl.BtnAddCoinGemOnClick", "tap HomeCtrl.BtnAddCoinGemOnClick", "tap HomeCtrl.BtnWeaponOnClick", "wait 1");
        Assert.False(HomeCtrl.Ins.GroupMid.activeSelf);
        string shown = play.Run("tap CanvasWeapon.BtnUpgradeClick", "show");
        Assert.Contains("TxtDmg: 12", shown);
        Assert.Equal(2, DC.LstGunsPP[0].Level);
        Assert.Equal(30, PlayerPrefs.GetInt("Coin"));
        Assert.Equal(10, PlayerPrefs.GetInt("DailyCoinUse"));

        // Of the 20 gems, buying gun 1 costs 5 and its gem upgrade costs 1, so 14 are left and
        // DailyGemUse reaches 6. Slot 1 then holds gun 1.
        play.Run("tap ItemWeaponCs#1.OnClick", "tap CanvasWeapon.BtnBuyClick", "tap CanvasWeapon.BtnPickSlotClick 1",
            "tap CanvasWeapon.BtnEquipClick", "tap CanvasWeapon.BtnUpgradeGemClick");
        Assert.True(DC.LstGunsPP[1].Unlock);
        Assert.Equal(1, PlayerPrefs.GetInt("IdGun1"));
        Assert.Equal(2, DC.LstGunsPP[1].Level);
        Assert.Equal(20 - 5 - 1, PlayerPrefs.GetInt("Gem"));
        Assert.Equal(6, PlayerPrefs.GetInt("DailyGemUse"));

        // The video unlocks gun 5 without spending anything, and the unlock is saved in the
        // GunsData JSON. Leaving the menu clears CanvasWeapon.Ins and shows the home's middle
        // group again.
        play.Run("tap ItemWeaponCs#5.OnClick", "tap CanvasWeapon.BtnVideoClick", "tap CanvasWeapon.BtnExitOnClick", "wait 1");
        Assert.True(DC.LstGunsPP[5].Unlock);
        Assert.Contains("\"Id\":5,\"Unlock\":true", PlayerPrefs.GetString("GunsData"));
        Assert.True(HomeCtrl.Ins.GroupMid.activeSelf);
        Assert.True(CanvasWeapon.Ins == null);
    }

    [Fact]
    public void WeaponUpgradeWithoutCoinsChangesNothing()
    {
        using Play play = Play.AtHome();
        // With 0 coins the upgrade is refused, so the level, damage text and both counters stay
        // unchanged.
        string shown = play.Run("tap HomeCtrl.BtnWeaponOnClick", "wait 1", "tap CanvasWeapon.BtnUpgradeClick", "show");
        Assert.Contains("TxtDmg: 10", shown);
        Assert.Equal(1, DC.LstGunsPP[0].Level);
        Assert.Equal(0, PlayerPrefs.GetInt("Coin"));
        Assert.Equal(0, PlayerPrefs.GetInt("DailyCoinUse"));
    }

    [Fact]
    public void CraftingBuildsTheRifleFromItsBlueprint()
    {
        using Play play = Play.AtHome();
        // Materials as levels drop them: the Rifle blueprint with its recipe, and the Shotgun's blueprint alone.
        int[] owned = { 5, 6, 2, 0, 0, 0, 0, 0, 0, 1, 1, 0 };
        // The build below spends 5 each of materials 0 and 1 plus the blueprint at index 9.
        // Material 2 and the blueprint at index 10 are left untouched.
        for (int i = 0; i < owned.Length; i++) DC.LstNumMat[i] = owned[i];
        play.Run("tap HomeCtrl.BtnWeaponOnClick", "wait 1", "tap ItemWeaponCs#1.OnClick", "tap CanvasWeapon.BtnProcessClick", "wait 1");
        CanvasProcessing p = CanvasProcessing.Ins;
        Assert.Equal(5, p.LstMaterial.Count);
        Assert.True(p.BtnBuild.activeSelf);

        // Selecting material 10, the lone Shotgun blueprint, hides Build, which was showing for
        // the Rifle.
        play.Run("tap MaterialItem#1.BtnOnClick");
        Assert.Equal(10, p.IdSelect);
        Assert.False(p.BtnBuild.activeSelf);

        string shown = play.Run("tap MaterialItem#0.BtnOnClick", "show");
        Assert.Contains("TxtNameGun: Rifle", shown);
        play.Run("tap CanvasProcessing.BtnBuildOnclick", "wait 1");
        Assert.Equal(new[] { 0, 1, 2, 0, 0, 0, 0, 0, 0, 0, 1, 0 }, DC.LstNumMat.ToArray());
        Assert.Contains("[0,1,2,0,0,0,0,0,0,0,1,0]", PlayerPrefs.GetString("MaterialNum"));
        Assert.True(DC.LstGunsPP[1].Unlock);
        // The materials and unlock are saved at once, but the success panel only appears a second
        // later.
        Assert.False(p.GunSuccess.activeSelf);

        play.Run("wait 1");
        Assert.True(p.GunSuccess.activeSelf);
        play.Run("tap CanvasProcessing.BtnClaim", "tap CanvasProcessing.BtnExitOnClick", "wait 1");
        Assert.False(CanvasWeapon.Ins.LstItemWp[1].Lock.activeSelf);
    }

    [Fact]
    public void HeroesUpgradeWhenExpAllowsBuyAndEquip()
    {
        using Play play = Play.AtHome();
        // With no Exp, the upgrade only opens a warning, and the 20 coins from one tap stay
        // unspent.
        play.Run("tap HomeCtrl.BtnAddCoinGemOnClick", "tap HomeCtrl.BtnHeroOnClick", "wait 1", "tap HeroController.BtnUpgradeClick");
        Assert.True(HeroController.Ins.PopupWarning.activeSelf);
        Assert.Equal(1, DC.LstPlayersPP[0].Level);
        Assert.Equal(20, PlayerPrefs.GetInt("Coin"));

        // Exp as levels award it.
        DC.LstPlayersPP[0].Exp = DC.LstPlayersPP[1].Exp = 20;
        // Once it has 20 Exp, hero 0's upgrade goes through and costs 10 coins.
        play.Run("tap HeroController.BtnExitPopupWarning", "tap HeroController.BtnUpgradeClick");
        Assert.Equal(2, DC.LstPlayersPP[0].Level);
        Assert.Equal(10, PlayerPrefs.GetInt("Coin"));

        // Hero 1 is bought for 5 of the 10 gems, equipped as IdPlayer 1 and gem-upgraded for 1
        // more. After the menu closes, its name shows on the home screen.
        play.Run("tap ItemHeroCs#1.OnClick", "tap HeroController.BtnBuyClick", "tap HeroController.BtnEquipClick",
            "tap HeroController.BtnUpgradeGemClick", "tap HeroController.BtnExitOnClick");
        Assert.True(DC.LstPlayersPP[1].Unlock);
        Assert.Equal(2, DC.LstPlayersPP[1].Level);
        Assert.Equal(1, PlayerPrefs.GetInt("IdPlayer"));
        Assert.Equal(10 - 5 - 1, PlayerPrefs.GetInt("Gem"));
        Assert.Contains("\"Id\":1,\"Unlock\":true,\"Level\":2", PlayerPrefs.GetString("PlayersData"));
        Assert.Contains("TxtNameHero: Nova", play.Run("wait 1", "show"));
    }
}

/*
 * Covers the shop's gem packages, its money packages with and without payment, and the in-level
 * mini shop. Store.Paid is static and decides whether a money purchase is paid. The paid test sets
 * it and clears it in a finally, so a failed tap cannot leave it on for later tests.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests
{
    [Fact]
    public void GemPackagePaysAndTooFewGemsChangeNothing()
    {
        using Play play = Play.AtHome();
        string shown = play.Run("tap HomeCtrl.BtnInappOnClick", "wait 0.5", "tap ItemShopCs#3.BtnGemBuyClick", "show");
        Assert.Contains("TxtNamePkg: Grenade Pack", shown);
        // With no gems the tap shows the package but grants no grenades.
        Assert.Equal(0, PlayerPrefs.GetInt("Grenade"));
        // 10 gems: Bag of Coins (5) and Grenade Pack (5); then Sack of Coins (10) is too dear.
        shown = play.Run("tap HomeCtrl.BtnAddCoinGemOnClick", "tap ItemShopCs#1.BtnGemBuyClick",
            "tap ItemShopCs#3.BtnGemBuyClick", "tap ItemShopCs#2.BtnGemBuyClick", "show");
        Assert.Contains("TxtGem: 0", shown);
        Assert.Contains("TxtCoin: 120", shown);
        Assert.Equal(5, PlayerPrefs.GetInt("Grenade"));
    }

    [Fact]
    public void UnpaidMoneyPackageCreditsNothing()
    {
        using Play play = Play.AtHome();
        // Store.Paid is false, so money buys on both the default and the package tab must credit
        // nothing.
        play.Run("tap HomeCtrl.BtnInappOnClick", "wait 0.5", "tap ItemShopCs#0.BtnMoneyBuyClick",
            "tap ShopCtrl.BtnPackClick", "tap ItemShopCs#0.BtnMoneyBuyClick", "wait 0.5");
        Assert.Equal(0, PlayerPrefs.GetInt("Gem") + PlayerPrefs.GetInt("Coin") + PlayerPrefs.GetInt("Grenade"));
        // No package's purchase count reaches 1, so no purchase was recorded.
        Assert.DoesNotContain(1, IAPData.Ins.LstCountBuyPkg);
    }

    [Fact]
    public void PaidMoneyPackagesPayTheirRows()
    {
        using Play play = Play.AtHome();
        Store.Paid = true;
        try
        {
            // Package tab: Starter Pack, Rocket Pack (gun 6), ..., Double Coin 24h.
            play.Run("tap HomeCtrl.BtnInappOnClick", "wait 0.5", "tap ShopCtrl.BtnPackClick",
                "tap ItemShopCs#0.BtnMoneyBuyClick", "tap ItemShopCs#1.BtnMoneyBuyClick", "tap ItemShopCs#6.BtnMoneyBuyClick");
        }
        finally { Store.Paid = false; }
        Assert.Equal(700, PlayerPrefs.GetInt("Coin"));
        Assert.Equal(50, PlayerPrefs.GetInt("Gem"));
        Assert.Equal(5, PlayerPrefs.GetInt("Grenade"));
        // Index 5 is the sixth gun, the one the Rocket Pack unlocks.
        Assert.True(DataController.Ins.LstGunsPP[5].Unlock);
        // Rows bought up to their cap are no longer listed.
        string shown = play.Run("tap ShopCtrl.BtnExitOnClick", "tap HomeCtrl.BtnInappOnClick", "wait 0.5", "tap ShopCtrl.BtnPackClick", "show");
        Assert.DoesNotContain("Starter Pack", shown);
        Assert.DoesNotContain("Rocket Pack", shown);
        Assert.Contains("TxtCoin: 700", shown);
        // The double-coin timer runs from the next launch.
        Engine.Quit();
        Engine.Reset();
        Program.Start(play.PrefsFile);
        play.Run("wait 2");
        // The range allows up to a minute to pass between the purchase and this check.
        Assert.InRange(IAPData.Ins.SecondX2Coin, 24 * 3600 - 60, 24 * 3600);
        // The double-coin package's purchase count, at index 8, survives the relaunch.
        Assert.Equal(1, IAPData.Ins.LstCountBuyPkg[8]);
    }

    [Fact]
    public void MiniShopInALevelSellsRefreshesAndHandsPowerUpsOnExit()
    {
        using Play play = new Play();
        // The 30-point trap hit leaves the player hurt, so the heal bought below has an effect.
        play.Run("wait 1", "tap HomeCtrl.BtnAddCoinGemOnClick", "tap HomeCtrl.BtnAddCoinGemOnClick", "tap HomeCtrl.BtnSkipOnClick",
            "wait 5", "tap PlayerCrl.TrapHit 30", "wait 1", "tap CanvasController.BtnMiniShop", "wait 0.5");
        // Opening the mini shop stops the game clock.
        Assert.Equal(0, Time.timeScale);
        Assert.True(PlayerCrl.Ins.Hp < PlayerCrl.Ins.MaxHp);
        int mats = DataController.Ins.LstNumMat.Sum();
        // 20 gems: Damage +50% (5, once only), heal (2), ammo (2), material (2 or 4), grenades (2).
        string shown = play.Run("tap ItemMiniShop#3.BtnGemBuyClick", "tap ItemMiniShop#3.BtnGemBuyClick", "tap ItemMiniShop#4.BtnGemBuyClick",
            "tap ItemMiniShop#5.BtnGemBuyClick", "tap ItemMiniShop#6.BtnGemBuyClick", "tap ItemMiniShop#7.BtnGemBuyClick", "show");
        // The material's price depends on its IdMat: ids under 6 cost 2 gems, the rest 4.
        int matPrice = MiniShopCtrl.Ins.LstMiniShopPrefs[6].IdMat < 6 ? 2 : 4;
        // 11 gems are 5 for the damage boost and 2 each for heal, ammo and grenades; the second
        // damage tap charges nothing. With a 2-gem material, 20 - 11 - 2 leaves 7.
        Assert.Contains("TxtTotalGem: " + (20 - 11 - matPrice), shown);
        // The material purchase adds 3 to the total material count.
        Assert.Equal(mats + 3, DataController.Ins.LstNumMat.Sum());
        Assert.Equal(2, PlayerPrefs.GetInt("Grenade"));
        Assert.Equal(PlayerCrl.Ins.MaxHp, PlayerCrl.Ins.Hp);
        Assert.Contains("\"IsBought\":true", PlayerPrefs.GetString("MiniShopPrefs"));
        // Refresh clears every IsBought flag, and exit turns the damage boost into power-up
        // parameter 50.
        play.Run("tap MiniShopCtrl.BtnRefreshClick", "tap MiniShopCtrl.BtnExitClick", "wait 0.5", "tap SellerCs.OnMouseDown", "wait 0.5");
        Assert.DoesNotContain("\"IsBought\":true", PlayerPrefs.GetString("MiniShopPrefs"));
        Assert.Equal(new[] { 50 }, PlayerCrl.Ins.LstPwParam);
        Assert.Equal(1, Time.timeScale);
        Assert.NotNull(Object.FindObjectOfType<PopupSeller>());
        // The seller's shop object reopens the mini shop.
        play.Run("tap MShopObj.OnMouseDown", "wait 0.5");
        Assert.NotNull(Object.FindObjectOfType<MiniShopCtrl>());
    }
}

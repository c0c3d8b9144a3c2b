// The start's stand-in for the game's three Unity scenes: each builder creates the game's own
// scripts with the references and values the scene gives them (blank objects for art).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Scenes
{
    public static void Register()
    {
        SceneManager.Register(0, "Splash", Splash);
        SceneManager.Register(1, "Home", Home);
        SceneManager.Register(2, "Play", () => Play());
    }

    /// <summary>Scene 0: the singletons kept across scenes, and the loading screen that opens
    /// the home.</summary>
    static void Splash()
    {
        DataController data = Wire.Make<DataController>("DataController");
        data.MapView = MapViews(Counts.Level, true);
        data.MapBossView = MapViews(Counts.LevelBoss, false);
        data.CountLevel = Counts.Level;
        data.CountMissionCampaign = Counts.Level;
        data.CountLevelBoss = Counts.LevelBoss;
        data.CountGun = Counts.Gun;
        data.CountPlayer = Counts.Player;
        data.CountMat = Counts.Material;
        data.CountOnlineGift = Counts.OnlineGift;
        Wire.Make<SoundController>("SoundController");
        Wire.Make<IAPData>("IAPData").CountPkg = 15; // the rows of JsonData/Shop
        Wire.Make<IAPTest>("IAPTest");
        Wire.Make<DailyGift>("DailyGift");
        Wire.Make<DailyQuest>("DailyQuest");
        Wire.Make<Tutorial>("Tutorial");
        Wire.Make<LeaderBoard>("LeaderBoard");
        Wire.Make<AchievementCtrl>("AchievementCtrl");
        Wire.Make<LoadingNewGame>("CanvasLoadingNewGame");
    }

    /// <summary>The levels' view prefabs: blank art and the Die zone under the ground of every map,
    /// which kills a player who falls into a pit; a campaign level's view holds the seller and the
    /// mini shop stand, which open their canvases when touched.</summary>
    static List<GameObject> MapViews(int count, bool shops)
    {
        List<GameObject> views = new List<GameObject>();
        for (int i = 0; i < count; i++)
            views.Add(Engine.MakeAsset(() =>
            {
                GameObject view = new GameObject("MapView" + i);
                GameObject die = Body("Die", Layer.Die, 420, 2, true);
                die.tag = "Die";
                die.transform.SetParent(view.transform, false);
                die.transform.localPosition = new Vector3(160, -7);
                if (shops)
                {
                    Wire.Make<SellerCs>("Seller", view.transform, ("LstItem", 3));
                    Wire.Make<MShopObj>("MiniShop", view.transform);
                }
                return view;
            }));
        return views;
    }

    /// <summary>Scene 1: the home screen.</summary>
    static void Home()
    {
        HomeCtrl home = Wire.Make<HomeCtrl>("CanvasHome", null, ("LstAvaPlayer", Counts.Player));
        home.Intro.skeletonDataAsset = Skeleton("Intro");
        // The home's buttons (the tutorial switches them): the daily gift's and the star chest's are the
        // Buttons on their images, which the home switches off when there is nothing to take.
        home.BtnDailyGift = Wire.Click(home.ImgBtnDailyGift, home.BtnDailyGiftClick);
        home.BtnStarChest = Wire.Click(home.BtnChest, home.BtnChestOnClick);
        Wire.Click(home.BtnOnlineGift, home.BtnOnlineGiftOnclick);
        Wire.Click(home.BtnAddCoin, home.BtnAddCoinGemOnClick);
        Wire.Click(home.BtnAddGem, home.BtnAddCoinGemOnClick);
        Wire.Click(home.BtnSetting, home.BtnSettingOnClick);
        Wire.Click(home.BtnCampaign, home.BtnCampaignOnClick);
        Wire.Click(home.BtnBoss, home.BtnBossOnClick);
        Wire.Click(home.BtnTournament, home.BtnTournamentOnClick);
        Wire.Click(home.BtnWeapon, home.BtnWeaponOnClick);
        Wire.Click(home.BtnProcessing, home.BtnProcessingOnClick);
        Wire.Click(home.BtnHero, home.BtnHeroOnClick);
        Wire.Click(home.BtnShop, home.BtnShopOnClick);
        Wire.Click(home.BtnRate, home.BtnRateClick);
        Wire.Click(home.BtnAchievement, home.BtnAcmOnClick);
        Wire.Click(home.BtnDailyQuest, home.BtnDailyQuestOnClick);
        Wire.Click(home.BtnLeaderBoard, home.BtnLeaderBoardOnClick);
        HomeRewards(home);
    }

    /// <summary>Scene 1's reward parts (Prefabs.HomeRewards.cs).</summary>
    static partial void HomeRewards(HomeCtrl home);

    /// <summary>Scene 2: a level (Scenes.Play.cs).</summary>
    static partial void Play();

    /// <summary>A skeleton's data from Resources/Spine/NAME.json (animations, lengths, events).</summary>
    public static Spine.Unity.SkeletonDataAsset Skeleton(string name)
    {
        Spine.Unity.SkeletonDataAsset asset = ScriptableObject.CreateInstance<Spine.Unity.SkeletonDataAsset>();
        asset.name = name;
        asset.skeletonJSON = Resources.Load<TextAsset>("Spine/" + name);
        return asset;
    }
}

/// <summary>The counts the scenes give the scripts, matching the tables in Resources/JsonData.</summary>
public static class Counts
{
    public const int Level = 5, LevelBoss = 4, Gun = 6, Player = 2, Material = 12, OnlineGift = 4;
}

// The start's stand-in for the level prefabs: Prefabs/CanvasSelectLv (level select), Prefabs/CanvasWin
// (win popup) and the campaign enemy Enemy/E1 (Prefabs.Bosses.cs builds Enemy/E2, the maps' other kind).
using Spine.Unity;
using UnityEngine;

public static partial class Prefabs
{
    static partial void Level()
    {
        Resources.RegisterPrefab("Prefabs/CanvasSelectLv", () =>
        {
            GameObject root = new GameObject("CanvasSelectLv");
            root.AddComponent<Canvas>();
            SelectLvCtrl s = Wire.Child("SelectLv", root.transform).AddComponent<SelectLvCtrl>();
            s.ItemReceivedPrefab = Engine.MakeAsset(() => Wire.Make<ItemReceived>("ItemReceived").gameObject).GetComponent<ItemReceived>();
            s.ItemSkipPrefab = ItemSkipAsset();
            Wire.Fill(s, ("LstBtnDifficult", 3), ("LstMaterialImg", Counts.Material), ("LstItemReceived", 0), ("LstItemSkip", 0));
            foreach (GameObject off in new[] { s.PopupX2Dmg, s.PopupSkip, s.PopupRate, s.BtnSkip, s.HandTutorial }) off.SetActive(false);
            Wire.Click(s.BtnSkip, s.BtnSkipClick);
            LevelGroup(s.ScrollViewCampaign, Counts.Level);
            LevelGroup(s.ScrollViewBoss, Counts.LevelBoss);
            s.ScrollViewBoss.SetActive(false);
            return root;
        });
        Resources.RegisterPrefab("Prefabs/CanvasWin", () =>
        {
            GameObject root = new GameObject("CanvasWin");
            root.AddComponent<Canvas>();
            PopupWinCtrl win = Wire.Child("PopupWin", root.transform).AddComponent<PopupWinCtrl>();
            win.ItemMaterialPrefab = ItemSkipAsset();
            Wire.Fill(win, ("LstStar", 3), ("LstItemMaterial", 0));
            win.HandTutorial.SetActive(false);
            Wire.Click(win.BtnVideoX2, win.BtnVideoX2Click);
            return root;
        });
        Resources.RegisterPrefab("Enemy/E1", () =>
        {
            Enemy1 e = Enemy<Enemy1>("E1", 0);
            e.BullPos = Wire.Child("BullPos", e.transform, -0.6f, 0.2f).transform;
            return e.gameObject;
        });
    }

    /// <summary>A level list (campaign or boss) of the level select: one item with a button per level.</summary>
    static void LevelGroup(GameObject view, int count)
    {
        SelectLevelGroup group = view.AddComponent<SelectLevelGroup>();
        Wire.Fill(group, ("LevelItem", count), ("LstTxtMission", 3));
        foreach (LevelItemCs item in group.LevelItem)
        {
            item.Stage = 1;
            Wire.Click(item, item.BtnLevelOnClick);
            // The item finds the sound controller itself when enabled.
            Object.DestroyImmediate(item.SoundCrl.gameObject);
            item.SoundCrl = null;
        }
    }

    /// <summary>The material row shown by the win popup, the skip popup and the boss reward.</summary>
    public static ItemSkip ItemSkipAsset() =>
        Engine.MakeAsset(() => Wire.Make<ItemSkip>("ItemSkip", null, ("LstMaterialImg", Counts.Material)).gameObject).GetComponent<ItemSkip>();

    /// <summary>A walking enemy on the enemy layer: body, Spine skeleton, the ray points its patrol
    /// uses and its hp bar.</summary>
    public static T Enemy<T>(string name, int id) where T : ParentEnemy
    {
        GameObject go = Scenes.Body(name, Layer.Enemy, 0.8f, 1.4f, false, true);
        go.tag = "enemy";
        T e = go.AddComponent<T>();
        e.IdEnemy = id;
        e.Rigd = go.GetComponent<Rigidbody2D>();
        e.Ani = Wire.Child("Ske", go.transform).AddComponent<SkeletonAnimation>();
        e.Ani.skeletonDataAsset = Scenes.Skeleton(name);
        e.PosRay = Wire.Child("PosRay", go.transform).transform;
        e.Top = Wire.Child("Top", go.transform, 0, 0.5f).transform;
        e.Mid = Wire.Child("Mid", go.transform).transform;
        e.Bot = Wire.Child("Bot", go.transform, 0, -0.5f).transform;
        e.TargetObj = Wire.Child("Target", go.transform);
        e.HpBarImg = Wire.Child("HpBar", go.transform, 0, 1).AddComponent<SpriteRenderer>();
        e.HpImg = Wire.Child("Hp", go.transform, 0, 1).AddComponent<SpriteRenderer>();
        e.SizeX = 1; e.SizeY = 1.5f; e.Rad = 6; e.RayDistance = 0.6f; e.GroundDistance = 1.2f;
        e.PlayerMask = Layer.Mask(Layer.Player);
        e.PlayerBullMask = Layer.Mask(Layer.PlayerBullet);
        e.WallMask = e.GroundMask = Layer.Mask(Layer.Ground, Layer.Box);
        e.LayerEnemy = Layer.Mask(Layer.Enemy);
        return e;
    }
}

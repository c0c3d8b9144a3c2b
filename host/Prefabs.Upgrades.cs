// The start's stand-in for the upgrade screens' prefabs: Prefabs/CanvasWeapon (guns),
// Prefabs/CanvasProcessing (crafting) and Prefabs/CanvasHero (heroes), with their list items.
using UnityEngine;
using UnityEngine.UI;

public static partial class Prefabs
{
    static partial void Upgrades()
    {
        Resources.RegisterPrefab("Prefabs/CanvasWeapon", () =>
        {
            // The tuples size the script's lists: Counts.Gun entries for each weapon sprite list
            // and for the item rows, and 10 stars.
            CanvasWeapon w = Wire.Make<CanvasWeapon>("CanvasWeapon", null, ("LstSpriteWp", Counts.Gun),
                ("LstSpriteWpUp", Counts.Gun), ("LstItemWp", Counts.Gun), ("LstStar", 10));
            w.gameObject.AddComponent<Canvas>();
            // Each weapon row gets a Button component of its own, added here rather than by
            // Wire.Make.
            foreach (ItemWeaponCs item in w.LstItemWp) item.gameObject.AddComponent<Button>();
            Wire.Click(w.BtnEquip, w.BtnEquipClick);
            Wire.Click(w.BtnUpgrade, w.BtnUpgradeClick);
            Wire.Click(w.BtnUpgradeGem, w.BtnUpgradeGemClick);
            Wire.Click(w.BtnBuy, w.BtnBuyClick);
            // BtnBuild is wired to BtnProcessClick, which is not the handler its name suggests.
            Wire.Click(w.BtnBuild, w.BtnProcessClick);
            Wire.Click(w.BtnVideo, w.BtnVideoClick);
            // Locked weapons are tinted mid grey (0.5, 0.5, 0.5), and full stars show white.
            w.ColorWpLock = new Color(0.5f, 0.5f, 0.5f);
            w.ColorStarMax = Color.white;
            // Wire.In places the info image, texts and progress bars inside PopupInfoWp, so hiding
            // the popup below hides them with it.
            Wire.In(w.PopupInfoWp, w.ImgInfoWp, w.TxtInfoNameWp, w.TxtInfoDesWp, w.InfoProgressDmg, w.InfoProgressBull,
                w.InfoProgressSpeed, w.TxtInfoDmgWp, w.TxtInfoBullWp, w.TxtInfoUnlimitBull, w.TxtInfoSpeedWp);
            Hide(w.PopupInfoWp, w.HandTutorial, w.ImgCover1, w.ImgCover2, w.ImgCover3, w.ImgCover4);
            return w.gameObject;
        });

        Resources.RegisterPrefab("Prefabs/CanvasProcessing", () =>
        {
            GameObject go = new GameObject("CanvasProcessing");
            go.AddComponent<Canvas>();
            CanvasProcessing p = go.AddComponent<CanvasProcessing>();
            // The material row template is made once as an asset, and the canvas keeps its
            // MaterialItem component.
            p.MaterialItem = Engine.MakeAsset(() => Wire.Make<MaterialItem>("MaterialItem").gameObject).GetComponent<MaterialItem>();
            Wire.Fill(p, ("LstMaterial", 0), ("LstImgMat", Counts.Material), ("LstImgGun", Counts.Gun));
            // ContentMat is reassigned to a RectTransform added to the object it already names.
            p.ContentMat = p.ContentMat.gameObject.AddComponent<RectTransform>();
            Wire.Click(p.BtnBuild, p.BtnBuildOnclick);
            // GunSuccess sits inside GroupBuild beside the build animation, and GunSuccess is also
            // hidden on its own below.
            Wire.In(p.GroupBuild, p.AnimBuild, p.GunSuccess.transform);
            Wire.In(p.GunSuccess, p.ImgGunSuccess);
            Wire.In(p.PopupInfoMat, p.ImgMatInfo, p.TxtDesMat);
            p.AnimBuild.skeletonDataAsset = Scenes.Skeleton("Build");
            Hide(p.GroupBuild, p.GunSuccess, p.PopupInfoMat);
            return p.gameObject;
        });

        Resources.RegisterPrefab("Prefabs/CanvasHero", () =>
        {
            // Each hero list (sprites, rows and icons) has Counts.Player entries.
            HeroController h = Wire.Make<HeroController>("CanvasHero", null, ("LstSpritePlayer", Counts.Player),
                ("LstItemHero", Counts.Player), ("LstIconHero", Counts.Player));
            h.gameObject.AddComponent<Canvas>();
            foreach (ItemHeroCs item in h.LstItemHero) item.gameObject.AddComponent<Button>();
            // The buy and both upgrade buttons get Images; BtnUpgradeCoin is wired to
            // BtnUpgradeClick.
            foreach (GameObject b in new[] { h.BtnBuy, h.BtnUpgradeCoin, h.BtnUpgradeGem }) b.AddComponent<Image>();
            Wire.Click(h.BtnEquip, h.BtnEquipClick);
            Wire.Click(h.BtnBuy, h.BtnBuyClick);
            Wire.Click(h.BtnUpgradeCoin, h.BtnUpgradeClick);
            Wire.Click(h.BtnUpgradeGem, h.BtnUpgradeGemClick);
            h.ColorPlayerLock = new Color(0.5f, 0.5f, 0.5f);
            h.ColorStarMax = Color.white;
            Wire.In(h.PopupInfoHero, h.ImgInfoHero, h.TxtInfoNameHero, h.TxtInfoDesHero, h.TxtInfoHpHero, h.TxtInfoArmorHero,
                h.TxtInfoSpeedHero, h.InfoProgressHp, h.InfoProgressArmor, h.InfoProgressSpeed);
            // Unlike the weapon screen, the hero screen also hides its PopupWarning at start.
            Hide(h.PopupWarning, h.PopupInfoHero, h.HandTutorial, h.ImgCover1, h.ImgCover2, h.ImgCover3, h.ImgCover4);
            return h.gameObject;
        });

        // The three builders share this local helper, which switches off each object it is given,
        // in order.
        static void Hide(params GameObject[] objects)
        {
            foreach (GameObject go in objects) go.SetActive(false);
        }
    }
}

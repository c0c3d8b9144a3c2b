// The start's stand-in for the home screen's reward parts (issue 4): the settings canvas prefab, and
// the part of scene 1 that holds the daily gift, material box, star chest, online gift and Facebook.
using UnityEngine;

public static partial class Prefabs
{
    static partial void HomeRewards()
    {
        Resources.RegisterPrefab("Prefabs/CanvasSetting", () => Wire.Make<PopupSetting>("CanvasSetting").gameObject);
    }
}

public static partial class Scenes
{
    /// <summary>Scene 1's reward popups (hidden until opened, each text inside its popup), the
    /// skeletons holding the "uisucess" event, and the Facebook object.</summary>
    static partial void HomeRewards(HomeCtrl home)
    {
        home.BoxMaterial.skeletonDataAsset = Skeleton("BoxMaterial");
        home.AnimChest.skeletonDataAsset = home.SkeStarChest = Skeleton("StarChest");
        Wire.In(home.RewardGift, home.ImgGiftDaily, home.TxtCountGiftDaily);
        Wire.In(home.GroupRewardDaily, home.RewardGift);
        Wire.In(home.GroupBoxMatReward, home.ImgBoxMat1, home.ImgBoxMat2, home.ImgBoxMat3, home.NumBoxMat1, home.NumBoxMat2, home.NumBoxMat3);
        Wire.In(home.GroupBoxMaterial, home.BoxMaterial, home.GroupBoxMatReward);
        Wire.In(home.GroupGiftOnline, home.ImgOnlineGift, home.TxtCountOnlineGift);
        Wire.In(home.BtnOnlineGift.gameObject, home.TxtTimeOnlineGift, home.WarningOnlineGift);
        Wire.In(home.ImgGiftChest.gameObject, home.TxtCountGift);
        Wire.In(home.GroupChest, home.AnimChest, home.ImgGiftChest);
        Wire.In(home.BtnChest.gameObject, home.TxtStarChest);
        foreach (GameObject go in new[] { home.GroupRewardDaily, home.GroupBoxMaterial, home.GroupGiftOnline, home.WarningOnlineGift })
            go.SetActive(false);

        // FacebookController: nothing in the scripts finds or calls it; its handlers are the home's
        // Facebook buttons, and InviteFriend lists friends under an object named "Grid".
        Wire.Make<FacebookController>("FacebookController").Package = Application.identifier;
        Wire.Child("Grid", home.transform);
    }
}

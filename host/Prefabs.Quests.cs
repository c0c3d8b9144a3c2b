// The start's stand-in for the achievement and daily quest prefabs (Prefabs/CanvasAchievement,
// Prefabs/CanvasDailyQuest) and their list rows.
using UnityEngine;
using UnityEngine.UI;

public static partial class Prefabs
{
    static partial void Quests()
    {
        Resources.RegisterPrefab("Prefabs/CanvasAchievement", () =>
        {
            CanvasAchievement canvas = new GameObject("CanvasAchievement").AddComponent<CanvasAchievement>();
            canvas.gameObject.AddComponent<Canvas>();
            // The achievement row is built once through Engine.MakeAsset, and the canvas keeps
            // only its AchievementItem component; the row's claim image is wired to that row's own
            // BtnClaimClick.
            canvas.AcmItem = Engine.MakeAsset(() =>
            {
                AchievementItem item = Wire.Make<AchievementItem>("AchievementItem");
                Wire.Click(item.BtnClaimImg, item.BtnClaimClick);
                return item.gameObject;
            }).GetComponent<AchievementItem>();
            // LstImgAcm gets 15 entries, while LstAcmItem starts with none, so the canvas holds no
            // rows when it is built.
            Wire.Fill(canvas, ("LstImgAcm", 15), ("LstAcmItem", 0));
            // A GridLayoutGroup on Content lays out whatever rows are later placed under it.
            canvas.Content.gameObject.AddComponent<GridLayoutGroup>();
            // The tutorial hand starts hidden.
            canvas.HandTutorial.SetActive(false);
            return canvas.gameObject;
        });
        Resources.RegisterPrefab("Prefabs/CanvasDailyQuest", () =>
        {
            CanvasDailyQuest canvas = new GameObject("CanvasDailyQuest").AddComponent<CanvasDailyQuest>();
            canvas.gameObject.AddComponent<Canvas>();
            // The daily quest row follows the same pattern: one row template, with its get image
            // wired to the row's BtnGetClick.
            canvas.DailyQuestItem = Engine.MakeAsset(() =>
            {
                DailyQuestItem item = Wire.Make<DailyQuestItem>("DailyQuestItem");
                Wire.Click(item.BtnGetImg, item.BtnGetClick);
                return item.gameObject;
            }).GetComponent<DailyQuestItem>();
            // There are five quest images and no rows at first, and there is no tutorial hand to
            // hide on this canvas.
            Wire.Fill(canvas, ("LstImgDailyQuest", 5), ("LstDailyQuestItem", 0));
            canvas.Content.gameObject.AddComponent<GridLayoutGroup>();
            return canvas.gameObject;
        });
    }
}

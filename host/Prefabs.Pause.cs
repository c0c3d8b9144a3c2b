// The start's stand-in for the level's pause and death prefabs (issue 9): Prefabs/CanvasPause
// (PopupPauseCtrl), Prefabs/CanvasContinue (PopupContinue) and Prefabs/CanvasLose (PopupLose). Each
// popup sits on a child of its canvas, since the scripts reach the Canvas as transform.parent.
using UnityEngine;

public static partial class Prefabs
{
    static partial void Pause()
    {
        Resources.RegisterPrefab("Prefabs/CanvasPause", () =>
        {
            PopupPauseCtrl p = Wire.Make<PopupPauseCtrl>("PopupPause", OnCanvas("CanvasPause"), ("LstTxtMission", 3));
            p.HandTutorial.SetActive(false);
            return p.transform.parent.gameObject;
        });

        Resources.RegisterPrefab("Prefabs/CanvasContinue", () =>
            Wire.Make<PopupContinue>("PopupContinue", OnCanvas("CanvasContinue")).transform.parent.gameObject);

        Resources.RegisterPrefab("Prefabs/CanvasLose", () =>
        {
            PopupLose l = Wire.Make<PopupLose>("PopupLose", OnCanvas("CanvasLose"));
            l.HandTutorial.SetActive(false);
            l.BtnImproveHero.SetActive(false);
            return l.transform.parent.gameObject;
        });

        static Transform OnCanvas(string name)
        {
            GameObject go = new GameObject(name);
            go.AddComponent<Canvas>();
            return go.transform;
        }
    }
}

// Stand-in for EasyTouch's static touch manager (HedgehogTeam.EasyTouch; the plug-in is not available here).
using System.Collections.Generic;
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    // Its events exist but nothing raises them: the host drives input through the scripts' handlers.
    public class EasyTouch : MonoBehaviour
    {
        public delegate void SimpleTapHandler(Gesture gesture);
        public static event SimpleTapHandler On_SimpleTap;

        static readonly List<Camera> cameras = new List<Camera>();
        static bool autoSelect = true, autoUpdatePickedObject = true;
        static LayerMask pickableLayers3D = 1;

        public static void AddCamera(Camera cam, bool guiCam = false)
        {
            if (!cameras.Contains(cam)) cameras.Add(cam);
        }
        public static void RemoveCamera(Camera cam) { cameras.Remove(cam); }
        public static void SetEnableAutoSelect(bool enable) { autoSelect = enable; }
        public static void SetAutoUpdatePickedObject(bool value) { autoUpdatePickedObject = value; }
        public static LayerMask Get3DPickableLayer() { return pickableLayers3D; }
        public static void Set3DPickableLayer(LayerMask mask) { pickableLayers3D = mask; }
    }
}

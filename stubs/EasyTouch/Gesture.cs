// Stand-in for EasyTouch's Gesture (HedgehogTeam.EasyTouch; the plug-in is not available here).
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public GameObject pickedObject;
    }
}

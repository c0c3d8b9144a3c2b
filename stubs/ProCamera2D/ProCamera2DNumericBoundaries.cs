// Stand-in for ProCamera2D's numeric boundaries extension (the plug-in is not available here).
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    // Keeps the camera's view inside the boundaries that are on; a span narrower than the view centres it.
    public class ProCamera2DNumericBoundaries : MonoBehaviour
    {
        public bool UseTopBoundary = true;
        public float TopBoundary = 10f;
        public bool UseBottomBoundary = true;
        public float BottomBoundary = -10f;
        public bool UseLeftBoundary = true;
        public float LeftBoundary = -10f;
        public bool UseRightBoundary = true;
        public float RightBoundary = 10f;

        internal void Clamp(ref float x, ref float y, float halfW, float halfH, ref float velX, ref float velY)
        {
            float nx = Axis(x, halfW, UseLeftBoundary, LeftBoundary, UseRightBoundary, RightBoundary);
            float ny = Axis(y, halfH, UseBottomBoundary, BottomBoundary, UseTopBoundary, TopBoundary);
            if (nx != x) velX = 0f;
            if (ny != y) velY = 0f;
            x = nx; y = ny;
        }

        static float Axis(float v, float half, bool useMin, float min, bool useMax, float max)
        {
            if (useMin && useMax && max - min < 2f * half) return (min + max) * 0.5f;
            if (useMin && v - half < min) v = min + half;
            if (useMax && v + half > max) v = max - half;
            return v;
        }
    }
}

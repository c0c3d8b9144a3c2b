// Stand-in for ProCamera2D's camera component (Com.LuisPedroFonseca.ProCamera2D; the plug-in is not available here).
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    [System.Serializable]
    public class CameraTarget
    {
        public Transform TargetTransform;
    }

    // Each LateUpdate moves the camera's x/y toward the average of its targets (smoothed), then keeps
    // the view inside the numeric boundaries when that extension is on.
    public class ProCamera2D : MonoBehaviour
    {
        public List<CameraTarget> CameraTargets = new List<CameraTarget>();
        public float HorizontalFollowSmoothness = 0.15f;
        public float VerticalFollowSmoothness = 0.15f;
        float _velX, _velY;

        public CameraTarget AddCameraTarget(Transform targetTransform)
        {
            var t = new CameraTarget { TargetTransform = targetTransform };
            CameraTargets.Add(t);
            return t;
        }

        public void CenterOnTargets()
        {
            Vector2 mid;
            if (!TargetsMidPoint(out mid)) return;
            ResetMovement();
            Place(mid.x, mid.y);
        }

        public void ResetMovement()
        {
            _velX = _velY = 0f;
        }

        void LateUpdate()
        {
            float dt = Time.deltaTime;
            Vector2 mid;
            if (dt <= 0f || !TargetsMidPoint(out mid)) return;
            Vector3 p = transform.position;
            Place(Follow(p.x, mid.x, ref _velX, HorizontalFollowSmoothness, dt), Follow(p.y, mid.y, ref _velY, VerticalFollowSmoothness, dt));
        }

        /// <summary>
        /// Every target counts equally here because this stub's targets carry only a transform,
        /// whereas the plug-in weights each target by its horizontal and vertical influence and
        /// adds its offset.
        /// </summary>
        bool TargetsMidPoint(out Vector2 mid)
        {
            mid = Vector2.zero;
            int n = 0;
            foreach (var t in CameraTargets)
            {
                if (t == null || t.TargetTransform == null) continue;
                Vector3 p = t.TargetTransform.position;
                mid.x += p.x; mid.y += p.y; n++;
            }
            if (n == 0) return false;
            mid.x /= n; mid.y /= n;
            return true;
        }

        // Critically damped approach to the target (no overshoot); velocity is the movement state.
        static float Follow(float cur, float target, ref float vel, float smooth, float dt)
        {
            if (smooth <= 0f) { vel = 0f; return target; }
            float omega = 2f / smooth, x = omega * dt;
            float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
            float change = cur - target, temp = (vel + omega * change) * dt;
            vel = (vel - omega * temp) * exp;
            return target + (change + temp) * exp;
        }

        void Place(float x, float y)
        {
            var b = GetComponent<ProCamera2DNumericBoundaries>();
            if (b != null && b.enabled)
            {
                var cam = GetComponent<Camera>();
                float halfH = cam != null ? cam.orthographicSize : 5f;
                float halfW = halfH * (cam != null ? cam.aspect : 16f / 9f);
                b.Clamp(ref x, ref y, halfW, halfH, ref _velX, ref _velY);
            }
            transform.position = new Vector3(x, y, transform.position.z);
        }
    }
}

// Stand-in for DOTween's shortcut extensions (ShortcutExtensions, DOTweenModuleUI, DOTweenModuleSprite) (the DOTween plug-in is not available here).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// The fixed seed makes every run shake and scramble in the same pattern, whereas DOTween's
        /// shakes draw from Unity's random generator and vary from run to run.
        /// </summary>
        static readonly System.Random rnd = new System.Random(1);
        static float L(float a, float b, float p) => a + (b - a) * p;
        static Vector3 L(Vector3 a, Vector3 b, float p) => new Vector3(L(a.x, b.x, p), L(a.y, b.y, p), L(a.z, b.z, p));
        static Color L(Color a, Color b, float p) => new Color(L(a.r, b.r, p), L(a.g, b.g, p), L(a.b, b.b, p), L(a.a, b.a, p));
        static float Delta(float a, float b) { var d = (b - a) % 360f; return d > 180 ? d - 360 : d < -180 ? d + 360 : d; }

        static Tweener Tw<T>(UnityEngine.Object target, float duration, Func<T> get, Action<T, float> set)
        {
            T s = default;
            return new Tweener().Setup<Tweener>(target, duration, () => s = get(), p => set(s, p));
        }

        public static int DOKill(this Component target, bool complete = false) => Tween.Kill(target, complete);

        /// <summary>
        /// Snapping is ignored here and in DOLocalMove, DOLocalMoveY and DOAnchorPos, whereas
        /// DOTween rounds the tweened values to whole numbers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => Tw(target, duration, () => target.position, (s, p) => target.position = L(s, endValue, p));
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => Tw(target, duration, () => target.localPosition, (s, p) => target.localPosition = L(s, endValue, p));
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => Tw(target, duration, () => target.localPosition.y, (s, p) => { var v = target.localPosition; v.y = L(s, endValue, p); target.localPosition = v; });
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
            => Tw(target, duration, () => target.localScale, (s, p) => target.localScale = L(s, endValue, p));
        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
            => Tw(target, duration, () => target.localScale.x, (s, p) => { var v = target.localScale; v.x = L(s, endValue, p); target.localScale = v; });
        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
            => Tw(target, duration, () => target.localScale.y, (s, p) => { var v = target.localScale; v.y = L(s, endValue, p); target.localScale = v; });
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Tw(target, duration, () => target.eulerAngles, (s, p) =>
                target.eulerAngles = L(s, new Vector3(s.x + Delta(s.x, endValue.x), s.y + Delta(s.y, endValue.y), s.z + Delta(s.z, endValue.z)), p));

        // Shakes localPosition in x/y (z kept, as the float-strength overload does), ending where it started.
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            int shakes = Math.Max(1, (int)(vibrato * duration)), last = -1;
            float angle = (float)(rnd.NextDouble() * 360);
            var off = Vector3.zero;
            return Tw(target, duration, () => target.localPosition, (s, p) =>
            {
                if (p >= 1) { target.localPosition = s; return; }
                var k = (int)(p * shakes);
                if (k != last)
                {
                    last = k;
                    angle += 180 + (float)((rnd.NextDouble() * 2 - 1) * randomness);
                    var r = angle * MathF.PI / 180;
                    off = new Vector3(MathF.Cos(r), MathF.Sin(r), 0) * strength;
                }
                target.localPosition = s + off * (fadeOut ? 1 - p : 1);
            });
        }

        /// <summary>
        /// pathType, pathMode, resolution and gizmoColor are ignored in this stub, so a path is
        /// always straight segments and no gizmo is drawn, unlike DOTween, which can curve a path
        /// and draws it in the editor.
        /// </summary>
        public static TweenerCore<Vector3, Path, PathOptions> DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
            => PathTween(target, path, duration, false);
        public static TweenerCore<Vector3, Path, PathOptions> DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
            => PathTween(target, path, duration, true);

        // Linear path from the current position through the waypoints at constant speed.
        static TweenerCore<Vector3, Path, PathOptions> PathTween(Transform target, Vector3[] path, float duration, bool local)
        {
            var t = new TweenerCore<Vector3, Path, PathOptions> { endValue = new Path { wps = path } };
            Vector3[] pts = null; float[] len = null;
            return t.Setup<TweenerCore<Vector3, Path, PathOptions>>(target, duration, () =>
            {
                var l = new List<Vector3> { local ? target.localPosition : target.position };
                l.AddRange(path);
                if (t.plugOptions.isClosedPath) l.Add(l[0]);
                pts = l.ToArray(); len = new float[pts.Length];
                for (var i = 1; i < pts.Length; i++) len[i] = len[i - 1] + Vector3.Distance(pts[i - 1], pts[i]);
            }, p =>
            {
                if (pts.Length < 2) return;
                float d = p * len[len.Length - 1]; var i = 1;
                while (i < pts.Length - 1 && len[i] < d) i++;
                var seg = len[i] - len[i - 1];
                var v = seg > 0 ? L(pts[i - 1], pts[i], Math.Clamp((d - len[i - 1]) / seg, 0f, 1f)) : pts[i];
                if (local) target.localPosition = v; else target.position = v;
            });
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
            => Tw(target, duration, () => target.anchoredPosition, (s, p) => target.anchoredPosition = new Vector2(L(s.x, endValue.x, p), L(s.y, endValue.y, p)));

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
            => Tw(target, duration, () => target.color, (s, p) => target.color = L(s, endValue, p));
        public static Tweener DOColor(this Image target, Color endValue, float duration)
            => Tw(target, duration, () => target.color, (s, p) => target.color = L(s, endValue, p));
        public static Tweener DOFade(this Image target, float endValue, float duration)
            => Tw(target, duration, () => target.color.a, (s, p) => { var c = target.color; c.a = L(s, endValue, p); target.color = c; });
        public static Tweener DOFade(this Text target, float endValue, float duration)
            => Tw(target, duration, () => target.color.a, (s, p) => { var c = target.color; c.a = L(s, endValue, p); target.color = c; });
        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            endValue = Math.Clamp(endValue, 0f, 1f);
            return Tw(target, duration, () => target.fillAmount, (s, p) => target.fillAmount = L(s, endValue, p));
        }

        // Reveals endValue's characters; the rest shows the old text, or random numerals when scrambling.
        public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            // richTextEnabled is ignored here, so the reveal can split a rich-text tag mid-tween,
            // whereas DOTween reveals tags whole when it is true.
            endValue = endValue ?? "";
            return Tw(target, duration, () => target.text ?? "", (s, p) =>
            {
                var n = Math.Min(endValue.Length, (int)(endValue.Length * p));
                string rest;
                if (scrambleMode == ScrambleMode.None) rest = s.Length > n ? s.Substring(n) : "";
                else { var c = new char[endValue.Length - n]; for (var i = 0; i < c.Length; i++) c[i] = (char)('0' + rnd.Next(10)); rest = new string(c); }
                target.text = endValue.Substring(0, n) + rest;
            });
        }
    }
}

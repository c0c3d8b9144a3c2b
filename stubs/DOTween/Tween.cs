// Stand-in for DOTween's Tween, Tweener, TweenerCore, callbacks, enums and TweenSettingsExtensions (the DOTween plug-in is not available here).
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum Ease { Unset, Linear, InOutSine, OutBack, OutBounce, Flash }
    public enum LoopType { Restart, Yoyo }
    public enum PathType { Linear }
    public enum PathMode { Full3D = 1, TopDown2D = 2 }
    public enum AxisConstraint { None = 0 }
    public enum ScrambleMode { None, Numerals = 4 }
    public enum RotateMode { Fast }

    // Runs on Engine.OnFrame with game (scaled) time. Ease is linear whatever Ease is set.
    public abstract class Tween
    {
        static readonly List<Tween> active = new List<Tween>();
        static bool hooked;
        const float Eps = 1e-4f; // float frame sums may fall a hair short of a duration
        internal UnityEngine.Object target;
        internal float duration, delay, elapsedDelay, position;
        internal int loops = 1, completedLoops;
        internal LoopType loopType;
        internal bool started, killed;
        internal TweenCallback onComplete;
        Action startup;
        Action<float> setter;

        internal T Setup<T>(UnityEngine.Object target, float duration, Action startup, Action<float> setter) where T : Tween
        {
            this.target = target; this.duration = duration; this.startup = startup; this.setter = setter;
            if (!hooked) { hooked = true; Engine.OnFrame += (dt, udt) => UpdateAll(dt); }
            active.Add(this);
            return (T)this;
        }

        static void UpdateAll(float dt)
        {
            foreach (var t in active.ToArray()) if (!t.killed) t.Advance(dt);
            active.RemoveAll(t => t.killed);
        }

        internal static int Kill(object target, bool complete)
        {
            var n = 0;
            foreach (var t in active.ToArray())
            {
                if (t.killed || !ReferenceEquals(t.target, target)) continue;
                n++;
                if (complete && t.loops >= 0) t.Complete(); else t.killed = true;
            }
            return n;
        }

        float Progress(float pos, int loop) => duration <= 0 ? 1 : (loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - pos / duration : pos / duration);

        bool Set(float p)
        {
            if (target == null) { killed = true; return false; }
            try { setter(p); return true; }
            catch (Exception) { killed = true; return false; }
        }

        bool Start()
        {
            if (started) return true;
            if (target == null) { killed = true; return false; }
            started = true;
            try { startup(); return true; } catch (Exception) { killed = true; return false; }
        }

        void Complete()
        {
            if (!Start()) return;
            killed = true;
            if (Set(Progress(duration, loops - 1))) Call(onComplete);
        }

        void Advance(float dt)
        {
            if (target == null) { killed = true; return; }
            if (!started)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay - Eps) return;
                dt = Math.Max(0, elapsedDelay - delay);
                if (!Start()) return;
            }
            if (duration <= Eps) { if (loops >= 0) Complete(); else Set(1); return; }
            position += dt;
            while (position >= duration - Eps)
            {
                completedLoops++;
                if (loops >= 0 && completedLoops >= loops) { Complete(); return; }
                position = Math.Max(0, position - duration);
            }
            Set(Progress(position, completedLoops));
        }

        static void Call(TweenCallback cb)
        {
            if (cb == null) return;
            try { cb(); }
            catch (Exception e) { Debug.Log("DOTween: an error inside a tween callback was taken care of: " + e); }
        }
    }

    public class Tweener : Tween { internal Tweener() { } }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween => t;
        public static T SetDelay<T>(this T t, float delay) where T : Tween { if (!t.started) t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t.started) return t;
            t.loops = loops < -1 ? -1 : loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        /// <summary>
        /// lockPosition and lockRotation are ignored in this stub, unlike DOTween, which holds the
        /// named axes fixed while the path runs.
        /// </summary>
        public static TweenerCore<Vector3, Path, PathOptions> SetOptions(this TweenerCore<Vector3, Path, PathOptions> t, bool closePath, AxisConstraint lockPosition = AxisConstraint.None, AxisConstraint lockRotation = AxisConstraint.None)
        {
            t.plugOptions.isClosedPath = closePath;
            return t;
        }
    }
}

namespace DG.Tweening.Core
{
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        public T2 endValue;
        public TPlugOptions plugOptions;
        internal TweenerCore() { }
    }
}

namespace DG.Tweening.Plugins.Core.PathCore
{
    public class Path { public Vector3[] wps; }
}

namespace DG.Tweening.Plugins.Options
{
    public struct PathOptions { public bool isClosedPath; }
}

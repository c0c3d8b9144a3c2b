// Stand-in for the Spine runtime's AnimationState and TrackEntry (Spine is not available here): tracks advance by time, raise Event/Complete, queue entries.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class TrackEntry
    {
        public Animation Animation { get; internal set; }
        public int TrackIndex { get; internal set; }
        public bool Loop { get; set; }
        public float Delay { get; set; }
        public float TrackTime { get; set; }
        public float TrackEnd { get; set; } = float.MaxValue;
        public float TimeScale { get; set; } = 1;
        public float MixDuration { get; set; }
        public float AttachmentThreshold { get; set; }
        public bool IsComplete => Animation.Duration <= 0 || TrackTime >= Animation.Duration;
        public TrackEntry Next { get; internal set; }
        public event AnimationState.TrackEntryEventDelegate Event;
        public event AnimationState.TrackEntryDelegate Complete;
        internal TrackEntry mixingFrom;
        internal float mixTime, lastTime = -1;
        internal bool done;
        internal int born;
        internal void OnEvent(Event e) => Event?.Invoke(this, e);
        internal void OnComplete() => Complete?.Invoke(this);
        public override string ToString() => Animation.Name;
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);
        /// <summary>
        /// Only Event and Complete exist in this stub; Spine's AnimationState also raises Start,
        /// Interrupt, End and Dispose for each entry.
        /// </summary>
        public event TrackEntryEventDelegate Event;
        public event TrackEntryDelegate Complete;
        public float TimeScale { get; set; } = 1;
        internal static readonly Animation EmptyAnimation = new Animation("<empty>", 0, null);
        readonly SkeletonData data;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();
        int serial;

        /// <summary>
        /// Takes SkeletonData and replaces null with empty data, whereas Spine's constructor takes
        /// an AnimationStateData and throws on null.
        /// </summary>
        internal AnimationState(SkeletonData data) { this.data = data ?? new SkeletonData(); }

        public TrackEntry GetCurrent(int trackIndex) => trackIndex >= 0 && trackIndex < tracks.Count ? tracks[trackIndex] : null;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) => SetAnimation(trackIndex, Find(animationName), loop);

        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            ClearTrack(trackIndex);
            var entry = new TrackEntry { Animation = animation, TrackIndex = trackIndex, Loop = loop, born = serial };
            while (tracks.Count <= trackIndex) tracks.Add(null);
            tracks[trackIndex] = entry;
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, Animation animation, bool loop, float delay)
        {
            var last = GetCurrent(trackIndex);
            if (last == null) { var first = SetAnimation(trackIndex, animation, loop); first.Delay = Math.Max(0, delay); return first; }
            while (last.Next != null) last = last.Next;
            if (delay <= 0)
            {
                float d = last.Animation.Duration;
                if (d == 0) delay = last.TrackTime;
                else delay += last.Loop ? d * (1 + (int)(last.TrackTime / d)) : Math.Max(d, last.TrackTime);
            }
            var entry = new TrackEntry { Animation = animation, TrackIndex = trackIndex, Loop = loop, Delay = delay };
            last.Next = entry;
            return entry;
        }

        public TrackEntry AddEmptyAnimation(int trackIndex, float mixDuration, float delay)
        {
            if (delay <= 0) delay -= mixDuration;
            var entry = AddAnimation(trackIndex, EmptyAnimation, false, delay);
            entry.MixDuration = mixDuration;
            entry.TrackEnd = mixDuration;
            return entry;
        }

        public void ClearTrack(int trackIndex)
        {
            var cur = GetCurrent(trackIndex);
            if (cur == null) return;
            if (cur.mixingFrom != null) cur.mixingFrom.done = true;
            for (var e = cur; e != null; e = e.Next) e.done = true;
            tracks[trackIndex] = null;
        }

        public void ClearTracks() { for (int i = 0; i < tracks.Count; i++) ClearTrack(i); }

        /// <summary>
        /// Event and Complete handlers run from inside Update as track time passes, whereas Spine
        /// queues them while applying the animations to a skeleton and raises them then.
        /// </summary>
        public void Update(float delta)
        {
            delta *= TimeScale;
            serial++;
            for (int i = 0; i < tracks.Count; i++)
            {
                var cur = tracks[i];
                if (cur == null || cur.born == serial) continue;
                float dt = delta * cur.TimeScale;
                if (cur.Delay > 0) { cur.Delay -= dt; if (cur.Delay > 0) continue; dt = -cur.Delay; cur.Delay = 0; }
                var from = cur.mixingFrom;
                if (from != null)
                {
                    Advance(from, delta * from.TimeScale);
                    cur.mixTime += delta;
                    if (cur.mixTime >= cur.MixDuration) { from.done = true; cur.mixingFrom = null; }
                }
                if (cur.done) continue;
                Advance(cur, dt);
                if (cur.done) continue;
                var next = cur.Next;
                if (next != null && cur.TrackTime >= next.Delay)
                {
                    float over = cur.TimeScale == 0 ? 0 : (cur.TrackTime - next.Delay) / cur.TimeScale * next.TimeScale;
                    if (cur.mixingFrom != null) cur.mixingFrom.done = true;
                    cur.mixingFrom = null;
                    cur.Next = null;
                    next.Delay = 0;
                    if (next.MixDuration > 0) next.mixingFrom = cur; else cur.done = true;
                    tracks[i] = next;
                    Advance(next, over);
                }
                else if (next == null && cur.TrackTime >= cur.TrackEnd && cur.mixingFrom == null)
                {
                    cur.done = true;
                    tracks[i] = null;
                }
            }
        }

        /// <summary>
        /// An unknown name logs once per name and plays a zero-length animation, whereas Spine's
        /// SetAnimation by name throws an ArgumentException.
        /// </summary>
        Animation Find(string name)
        {
            var a = data.FindAnimation(name);
            if (a != null) return a;
            if (data.loaded && data.warned.Add(name ?? "")) UnityEngine.Debug.Log("Spine: animation not found: " + name + " (playing a zero-length animation)");
            return new Animation(name, 0, null);
        }

        void Advance(TrackEntry en, float dt)
        {
            float from = en.lastTime, to = en.TrackTime + dt, d = en.Animation.Duration;
            en.TrackTime = to;
            en.lastTime = to;
            var evs = en.Animation.events;
            if (!en.Loop || d <= 0)
            {
                foreach (var ev in evs) if (ev.Time > from && ev.Time <= to) Raise(en, ev);
                if (from < d && to >= d || d <= 0 && en.Loop) RaiseComplete(en);
                return;
            }
            int k0 = from < 0 ? 0 : (int)(from / d), k1 = (int)(to / d);
            float start = from < 0 ? -1 : from - k0 * d;
            for (int k = k0; !en.done; k++)
            {
                float end = k < k1 ? d : to - k * d;
                foreach (var ev in evs) if (ev.Time > start && ev.Time <= end) Raise(en, ev);
                if (k >= k1) break;
                RaiseComplete(en);
                start = -1;
            }
        }

        void Raise(TrackEntry en, Event e)
        {
            if (en.done) return;
            en.OnEvent(e);
            Event?.Invoke(en, e);
        }

        void RaiseComplete(TrackEntry en)
        {
            if (en.done) return;
            en.OnComplete();
            Complete?.Invoke(en);
        }
    }
}

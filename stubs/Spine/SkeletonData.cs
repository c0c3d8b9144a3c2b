// Stand-in for the Spine runtime's SkeletonData, Animation, Event and EventData (Spine is not available here): read from Spine's JSON export, only animation lengths and events.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace Spine
{
    public class EventData
    {
        public string Name { get; }
        public EventData(string name) { Name = name; }
        public override string ToString() => Name;
    }

    public class Event
    {
        public EventData Data { get; }
        public float Time { get; }
        public Event(float time, EventData data) { Time = time; Data = data; }
        public override string ToString() => Data.Name;
    }

    public class Animation
    {
        public string Name { get; }
        public string name => Name;
        public float Duration { get; set; }
        internal readonly List<Event> events;
        public Animation(string name, float duration, List<Event> events) { Name = name; Duration = duration; this.events = events ?? new List<Event>(); }
        public override string ToString() => Name;
    }

    public class SkeletonData
    {
        public List<Animation> Animations { get; } = new List<Animation>();
        public List<EventData> Events { get; } = new List<EventData>();
        internal bool loaded;
        internal readonly HashSet<string> warned = new HashSet<string>();

        /// <summary>
        /// A null name simply finds nothing here, whereas Spine's FindAnimation throws
        /// ArgumentNullException.
        /// </summary>
        public Animation FindAnimation(string animationName) => Animations.Find(a => a.Name == animationName);
        public EventData FindEvent(string eventDataName) => Events.Find(e => e.Name == eventDataName);

        /// <summary>
        /// Reads only event names and each animation's events and length, leaving bones, slots,
        /// skins and timelines unread, unlike Spine's SkeletonJson, which builds the full skeleton
        /// data.
        /// </summary>
        internal static SkeletonData FromJson(string json)
        {
            var data = new SkeletonData { loaded = true };
            using var doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
            var root = doc.RootElement;
            if (root.TryGetProperty("events", out var evs) && evs.ValueKind == JsonValueKind.Object)
                foreach (var p in evs.EnumerateObject()) data.Events.Add(new EventData(p.Name));
            if (!root.TryGetProperty("animations", out var anims) || anims.ValueKind != JsonValueKind.Object) return data;
            foreach (var a in anims.EnumerateObject())
            {
                var list = new List<Event>();
                if (a.Value.ValueKind == JsonValueKind.Object && a.Value.TryGetProperty("events", out var keys) && keys.ValueKind == JsonValueKind.Array)
                    foreach (var k in keys.EnumerateArray())
                    {
                        string n = k.TryGetProperty("name", out var nv) ? nv.GetString() : "";
                        var ed = data.FindEvent(n);
                        if (ed == null) data.Events.Add(ed = new EventData(n));
                        list.Add(new Event(k.TryGetProperty("time", out var tv) ? tv.GetSingle() : 0, ed));
                    }
                list.Sort((x, y) => x.Time.CompareTo(y.Time));
                data.Animations.Add(new Animation(a.Name, MaxTime(a.Value), list));
            }
            return data;
        }

        static float MaxTime(JsonElement e)
        {
            float max = 0;
            if (e.ValueKind == JsonValueKind.Object)
                foreach (var p in e.EnumerateObject())
                    max = Math.Max(max, p.Name == "time" && p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetSingle() : MaxTime(p.Value));
            else if (e.ValueKind == JsonValueKind.Array)
                foreach (var x in e.EnumerateArray()) max = Math.Max(max, MaxTime(x));
            return max;
        }
    }
}

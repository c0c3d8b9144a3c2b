// Stand-in for UnityEngine.Playables and UnityEngine.Timeline (Unity engine is not available here): what a timeline clip asset needs to build its playable.
using System;

namespace UnityEngine.Playables
{
    public interface IPlayableBehaviour { }

    public abstract class PlayableBehaviour : IPlayableBehaviour, ICloneable
    {
        public virtual object Clone() { return MemberwiseClone(); }
    }

    public struct PlayableGraph { }

    public struct Playable
    {
        internal object behaviour;
    }

    public struct ScriptPlayable<T> where T : class, IPlayableBehaviour, new()
    {
        T behaviour;
        /// <summary>
        /// The graph and inputCount are ignored in this stub; Unity adds the playable to the graph
        /// with that many inputs.
        /// </summary>
        public static ScriptPlayable<T> Create(PlayableGraph graph, T template, int inputCount = 0)
        {
            T b = template == null ? new T() : (template is ICloneable c ? (T)c.Clone() : template);
            return new ScriptPlayable<T> { behaviour = b };
        }
        public T GetBehaviour() { return behaviour; }
        public static implicit operator Playable(ScriptPlayable<T> playable) { return new Playable { behaviour = playable.behaviour }; }
    }

    public abstract class PlayableAsset : ScriptableObject
    {
        public abstract Playable CreatePlayable(PlayableGraph graph, GameObject owner);
    }
}

namespace UnityEngine.Timeline
{
    [Flags] public enum ClipCaps { None = 0, Looping = 1, Extrapolation = 2, ClipIn = 4, SpeedMultiplier = 8, Blending = 16, All = ~None }

    public interface ITimelineClipAsset { ClipCaps clipCaps { get; } }
}

// Stand-in for Spine-Unity's SkeletonAnimation (Spine is not available here): owns a Skeleton and an AnimationState advanced each Update.
using System;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        [SerializeField] protected string _animationName;
        public bool loop;
        public float timeScale = 1;
        [NonSerialized] Skeleton _skeleton;
        [NonSerialized] AnimationState _state;

        public Skeleton skeleton { get { Initialize(false); return _skeleton; } }
        public Skeleton Skeleton => skeleton;
        public AnimationState state { get { Initialize(false); return _state; } }
        public AnimationState AnimationState => state;

        public string AnimationName
        {
            get { var e = state.GetCurrent(0); return e == null ? null : e.Animation.Name; }
            set
            {
                _animationName = value;
                if (_state == null) return;
                if (string.IsNullOrEmpty(value)) _state.ClearTrack(0); else _state.SetAnimation(0, value, loop);
            }
        }

        public virtual void Initialize(bool overwrite)
        {
            if (_state != null && !overwrite) return;
            // A missing asset or JSON gives empty data here, whereas Spine-Unity's Initialize
            // leaves the component without a skeleton or animation state.
            var data = (skeletonDataAsset != null ? skeletonDataAsset.GetSkeletonData(false) : null) ?? new SkeletonData();
            _skeleton = new Skeleton(data);
            _state = new AnimationState(data);
            if (!string.IsNullOrEmpty(_animationName)) _state.SetAnimation(0, _animationName, loop);
        }

        public virtual void ClearState()
        {
            skeleton.SetToSetupPose();
            state.ClearTracks();
        }

        public virtual void Awake() { Initialize(false); }

        public virtual void Update() { state.Update(Time.deltaTime * timeScale); }
    }
}

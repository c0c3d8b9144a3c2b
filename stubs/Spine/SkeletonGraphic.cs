// Stand-in for Spine-Unity's SkeletonGraphic (Spine is not available here; a MonoBehaviour, not a UI Graphic): owns a Skeleton and an AnimationState advanced each Update.
using System;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonGraphic : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string startingAnimation;
        public bool startingLoop;
        public float timeScale = 1;
        [NonSerialized] Skeleton skeleton;
        [NonSerialized] AnimationState state;

        public Skeleton Skeleton { get { Initialize(false); return skeleton; } }
        public AnimationState AnimationState { get { Initialize(false); return state; } }

        public void Initialize(bool overwrite)
        {
            if (state != null && !overwrite) return;
            var data = (skeletonDataAsset != null ? skeletonDataAsset.GetSkeletonData(false) : null) ?? new SkeletonData();
            skeleton = new Skeleton(data);
            state = new AnimationState(data);
            if (!string.IsNullOrEmpty(startingAnimation)) state.SetAnimation(0, startingAnimation, startingLoop);
        }

        protected virtual void Awake() { Initialize(false); }

        public virtual void Update() { AnimationState.Update(Time.deltaTime * timeScale); }
    }
}

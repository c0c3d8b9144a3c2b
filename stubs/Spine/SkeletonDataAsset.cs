// Stand-in for Spine-Unity's SkeletonDataAsset (Spine is not available here): skeletonJSON holds Spine's JSON export (animations, lengths, events).
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        public TextAsset skeletonJSON;
        [System.NonSerialized] SkeletonData skeletonData;

        public SkeletonData GetSkeletonData(bool quiet)
        {
            if (skeletonData != null) return skeletonData;
            if (skeletonJSON == null || string.IsNullOrEmpty(skeletonJSON.text)) return null;
            return skeletonData = SkeletonData.FromJson(skeletonJSON.text);
        }

        public void Clear() { skeletonData = null; }
    }
}

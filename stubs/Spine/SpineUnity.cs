// Stand-in for Spine-Unity's SkeletonUtilityBone, inspector attributes, SkeletonExtensions and the AttachmentTools namespace (Spine is not available here).
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonUtilityBone : MonoBehaviour
    {
        public enum Mode { Follow, Override }
        public string boneName;
        public Mode mode;
    }

    public static class SkeletonExtensions
    {
        public static Vector2 GetLocalPosition(this Bone bone) => new Vector2(bone.X, bone.Y);
    }

    public class SpineSlot : PropertyAttribute
    {
        /// <summary>
        /// Every argument is ignored in this stub, unlike Spine-Unity, whose attributes keep them
        /// in fields for their inspector drawers.
        /// </summary>
        public SpineSlot(string startsWith = "", string dataField = "", bool containsBoundingBoxes = false, bool includeNone = true, bool fallbackToTextField = false) { }
    }

    public class SpineSkin : PropertyAttribute
    {
        public SpineSkin(string startsWith = "", string dataField = "", bool includeNone = true, bool fallbackToTextField = false, bool defaultAsEmptyString = false) { }
    }

    public class SpineAttachment : PropertyAttribute
    {
        public SpineAttachment(bool currentSkinOnly = true, bool returnAttachmentPath = false, bool placeholdersOnly = false, string slotField = "", string dataField = "", string skinField = "", bool includeNone = true, bool fallbackToTextField = false) { }
    }
}

namespace Spine.Unity.AttachmentTools
{
    public static class AttachmentCloneExtensions { }
}

// Stand-in for the Spine runtime's Skeleton, Bone, Slot, Skin and Attachment (Spine is not available here): state holders that never throw.
using System.Collections.Generic;

namespace Spine
{
    public class Bone
    {
        public string Name { get; }
        public float X { get; set; }
        public float Y { get; set; }
        public Bone(string name) { Name = name; }
        public void SetToSetupPose() { X = Y = 0; }
        public override string ToString() => Name;
    }

    public class Attachment
    {
        public string Name { get; }
        public Attachment(string name) { Name = name; }
        public override string ToString() => Name;
    }

    public class Slot
    {
        public string Name { get; }
        public Attachment Attachment { get; set; }
        public Slot(string name) { Name = name; }
        public void SetToSetupPose() { Attachment = null; }
        public override string ToString() => Name;
    }

    public class Skin
    {
        public string Name { get; }
        public Skin(string name) { Name = name; }
        public override string ToString() => Name;
    }

    public class Skeleton
    {
        public SkeletonData Data { get; }
        public Skin Skin { get; set; }
        public bool FlipX { get; set; }
        public List<Bone> Bones { get; } = new List<Bone>();
        public List<Slot> Slots { get; } = new List<Slot>();

        public Skeleton(SkeletonData data) { Data = data; }

        /// <summary>
        /// An unknown name adds a new bone and returns it, whereas Spine's FindBone returns null.
        /// </summary>
        public Bone FindBone(string boneName)
        {
            var b = Bones.Find(x => x.Name == boneName);
            if (b == null) Bones.Add(b = new Bone(boneName));
            return b;
        }

        /// <summary>
        /// An unknown name adds a new slot, whereas Spine's FindSlot returns null.
        /// </summary>
        public Slot FindSlot(string slotName)
        {
            var s = Slots.Find(x => x.Name == slotName);
            if (s == null) Slots.Add(s = new Slot(slotName));
            return s;
        }

        /// <summary>
        /// Any name gives a new empty skin, whereas Spine throws for a skin its data lacks.
        /// </summary>
        public void SetSkin(string skinName) { Skin = new Skin(skinName); }
        public void SetAttachment(string slotName, string attachmentName) { FindSlot(slotName).Attachment = attachmentName == null ? null : new Attachment(attachmentName); }
        public void SetToSetupPose() { SetBonesToSetupPose(); SetSlotsToSetupPose(); }
        public void SetBonesToSetupPose() { foreach (var b in Bones) b.SetToSetupPose(); }
        public void SetSlotsToSetupPose() { foreach (var s in Slots) s.SetToSetupPose(); }
        public void SetSlotAttachmentToSetupPose(int slotIndex) { if (slotIndex >= 0 && slotIndex < Slots.Count) Slots[slotIndex].SetToSetupPose(); }
    }
}

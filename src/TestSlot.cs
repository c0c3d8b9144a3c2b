/*
 * On enable, sets the VuKhiCanChien slot's attachment to SlotKey. Two seconds later, resets slot
 * index 11 to its setup-pose attachment.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class TestSlot : MonoBehaviour
{
    public Material sourceMaterial;

    [Header("Gun")]
    public Sprite gunSprite;

    [SpineSlot]
    public string Slot;

    [SpineAttachment(true, false, false, "", "", "VuKhiCanChien", true, false)]
    public string SlotKey;
    [SpineSkin]
    public string templateSkinName = "template";
    public SkeletonAnimation Ske;

    private void OnEnable() {
        Invoke("Combine", 2f);
        Ske.skeleton.SetAttachment("VuKhiCanChien",SlotKey);
    }

    void Combine() {
        Ske.skeleton.SetSlotAttachmentToSetupPose(11);
    }
}

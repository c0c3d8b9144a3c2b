/*
 * Declares no members, so every behaviour comes from BulletE.
 */
using DG.Tweening;

public class BullM3Skill1 : BulletE
{
}

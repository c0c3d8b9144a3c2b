/*
 * Declares no members, so every behaviour comes from BulletE.
 */
using UnityEngine;

public class BullM3Skill2 : BulletE
{
}

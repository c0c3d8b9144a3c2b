/*
 * Declares no members, so every behaviour comes from BulletE.
 */
using UnityEngine;

public class BullB1_3Skill3 : BulletE
{
}

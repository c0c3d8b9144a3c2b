/*
 * Declares no members, so every behaviour comes from BulletE.
 */
using DG.Tweening;
using UnityEngine;

public class BulletE10 : BulletE
{
}

/*
 * Holds shared animation and gun name strings as static fields, so callers such as PlayerInput can
 * play or compare animations by name (AnimIdle, AnimMove) without repeating literals. Some Gun
 * values reuse the same strings as Anim entries, for example Gun5 and AnimJump3. LstNameGun is a
 * per-instance list set on the component, not a static.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerConstant : MonoBehaviour
{
    public static string AnimAim = "aim";
    public static string AnimHit = "hit";
    public static string AnimHit1 = "hit1";
    public static string AnimIdle = "idle";
    public static string AnimJump1 = "jump1";
    public static string AnimJump2 = "jump2";
    public static string AnimJump3 = "jump3";
    public static string AnimCanchien = "attack 2";
    public static string AnimPunch = "mix-attack";
    public static string AnimBomb = "mix-boom";
    public static string AnimRelax = "mix-idle";
    public static string AnimMove = "move";
    public static string AnimShootShort = "shoot1";
    public static string AnimShootLong = "shoot2";
    public static string AnimDie = "die";

    public static string Gun0 = "shortGun1";
    public static string Gun1 = "3";
    public static string Gun2 = "shortGun4";
    public static string Gun3 = "4";
    public static string Gun4 = "shortGun3";
    public static string Gun5 = "jump3";
    public static string Gun6 = "mix-attack";
    public static string Gun7 = "mix-boom";
    public static string Gun8 = "mix-idle";
    public static string Gun9 = "move";
    public static string Gun10 = "shoot1";

    public List<string> LstNameGun;
}

/*
 * Player bullet that takes all its behavior from PlayerBullet and adds nothing.
 */
using UnityEngine;

public class BulletP1 : PlayerBullet
{

}

/*
 * Laser beam of Enemy14. The enemy scales it in and out and hurts the player when the line from
 * the beam's origin to Pos, its far end, crosses the player.
 */
using UnityEngine;

public class LaserE14 : MonoBehaviour
{
    public Transform Pos;
}

/*
 * Beam of a laser eye. LaserEye turns this component on for half a second at a time; while it is
 * on, the beam is shown and the player loses Dmg health per second while the line from the eye to
 * Pos, the beam's far end, crosses the player.
 */
using UnityEngine;

public class LaserBeam : MonoBehaviour
{
    public float Dmg;
    public Transform Pos;
    public LayerMask PlayerMask;
    public GameObject Beam;

    private void OnEnable()
    {
        Beam.SetActive(true);
    }

    private void OnDisable()
    {
        Beam.SetActive(false);
    }

    private void Update()
    {
        if (Physics2D.Linecast(transform.position, Pos.position, PlayerMask).collider != null)
        {
            PlayerCrl.Ins.LaserHited(Dmg * Time.deltaTime);
        }
    }
}

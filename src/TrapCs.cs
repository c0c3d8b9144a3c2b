/*
 * Base holding damage, player layer mask and hit-box size for the traps.
 */
using UnityEngine;

public class TrapCs : MonoBehaviour
{
    public float Dmg;
    public LayerMask PlayerLayerMask;
    public float SizeX;
    public float SizeY;
    private void OnDrawGizmosSelected()
    {
    }
}

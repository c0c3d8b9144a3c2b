/*
 * Locks the camera at a gate zone until the enemies on both sides are cleared. When the player's
 * box overlaps this object, ProCamera2D is disabled. From then on, each frame casts rays left and
 * right on the gate layer. Once every gate hit reports NumElive at or below zero, the camera is
 * re-enabled and this object deactivates itself. IsPlayer is reset on enable and disable, so the
 * zone re-arms when it is reactivated.
 */
using UnityEngine;

public class CheckEnegate : MonoBehaviour
{
    public LayerMask LayerPlayer, LayerEnegate;
    public float    RayDistance;
    public bool     IsPlayer;
    private void OnEnable()
    {
        IsPlayer = false;
    }
    private void Update()
    {
        CheckPlayer();
    }
    public void CheckPlayer()
    {
        if (!IsPlayer)
        {
            // A BoxCast with zero direction works as an overlap test of a 0.5 by 3.24 box at this
            // position, rotated 1 degree.
            if (Physics2D.BoxCast(transform.position, new Vector2(0.5f, 3.24f), 1, Vector2.zero, 1, LayerPlayer)
                .collider != null)
            {
                IsPlayer = true;
                Camera.main.GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2D>().enabled = false;
            }
        }
        else
        {
            RaycastHit2D hitL = Physics2D.Raycast(transform.position, Vector2.left, RayDistance, LayerEnegate);
            Debug.DrawRay(transform.position, Vector2.left * RayDistance, Color.green);
            RaycastHit2D hitR = Physics2D.Raycast(transform.position, Vector2.right, RayDistance, LayerEnegate);
            Debug.DrawRay(transform.position, Vector2.right * RayDistance, Color.green);
            // Atk is called only while both rays hit. With one side hit, the code just waits for
            // that gate's NumElive. With no hits, the camera stays disabled.
            if (hitL.collider != null && hitR.collider != null)
            {
                hitL.collider.GetComponent<EneGate>().Atk();
                hitR.collider.GetComponent<EneGate>().Atk();
                if (hitL.collider.GetComponent<EneGate>().NumElive <= 0
                    && hitR.collider.GetComponent<EneGate>().NumElive <= 0)
                {
                    Camera.main.GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2D>().enabled = true;
                    gameObject.SetActive(false);
                }
            }
            else if (hitL.collider != null && hitR.collider == null)
            {
                if (hitL.collider.GetComponent<EneGate>().NumElive <= 0)
                {
                    Camera.main.GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2D>().enabled = true;
                    gameObject.SetActive(false);
                }
            }
            else if (hitL.collider == null && hitR.collider != null)
                if (hitR.collider.GetComponent<EneGate>().NumElive <= 0)
                {
                    Camera.main.GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2D>().enabled = true;
                    gameObject.SetActive(false);
                }
        }
    }
    private void OnDisable()
    {
        IsPlayer = false;
    }
}

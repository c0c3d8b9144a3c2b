/*
 * Cycles a LaserBeam: 2 seconds after enabling it turns the beam on for 0.5 seconds, then off for
 * 3 seconds, and repeats. The beam fires, with its sound, only when this object is within 7.4
 * horizontal and 4.6 vertical units of the main camera.
 */
using UnityEngine;

public class LaserEye : MonoBehaviour
{
    public LaserBeam Laser;

    private const float dX = 7.4f;
    private const float dY = 4.6f;
    private void OnEnable()
    {
        Laser = GetComponent<LaserBeam>();
        Invoke("LaserOn", 2f);
    }

    public void LaserOn()
    {
        Transform cam = Camera.main.transform;

        // Out of that box the beam stays off, but the on/off cycle keeps running.
        if ((transform.position.x >= cam.position.x - dX) && (transform.position.x <= cam.position.x + dX)
            && (transform.position.y >= cam.position.y - dY) && (transform.position.y <= cam.position.y + dY))
        {
            Laser.enabled = true;
            SoundController.Ins.PlaySound(SoundController.Ins.laze, 1f);
        }
        Invoke("LaserOff", 0.5f);
    }

    public void LaserOff()
    {
        Laser.enabled = false;
        Invoke("LaserOn", 3f);
    }
}

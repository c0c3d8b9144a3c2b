/*
 * Deactivates its own object TimeOff seconds after each time it is enabled.
 */
using UnityEngine;

public class EffectCs : MonoBehaviour
{
    public float TimeOff;
    private void OnEnable()
    {
        Invoke("Off", TimeOff);
    }

    public void Off()
    {
        gameObject.SetActive(false);
    }
}

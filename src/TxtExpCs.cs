/*
 * Floating text that rises 0.5 units over 0.3 seconds and is destroyed 1 second after being
 * enabled.
 */
using UnityEngine;
using DG.Tweening;

public class TxtExpCs : MonoBehaviour
{
    void OnEnable()
    {
        transform.DOMove(transform.position + new Vector3(0, 0.5f), 0.3f).SetEase(Ease.Linear);
        Invoke("Off", 1);
    }

    public void Off()
    {
        Destroy(gameObject);
    }
}

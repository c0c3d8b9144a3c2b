/*
 * Unity component whose Start and Update hooks perform no work.
 */
using UnityEngine;

public class MenuController : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}

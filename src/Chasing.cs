/*
 * Until the player wins, each frame keeps the object 3.3 units above the camera and moves it right
 * at 1.5 units per second.
 */
using UnityEngine;

public class Chasing : MonoBehaviour
{
    private void Update()
    {
        if(PlayerCrl.Ins.IsWin)
        {
            return;
        }
        transform.position = new Vector3(transform.position.x, Camera.main.transform.position.y + 3.3f);

        transform.Translate(Vector3.right * 1.5f * Time.deltaTime);
        if (PlayerInput.Ins && PlayerInput.Ins._rightPressed)
        {
            // While right is held, an object more than 5 units left of the camera is pulled up to
            // exactly that distance.
            if (transform.position.x <= Camera.main.transform.position.x - 5)
            {
                transform.position = new Vector3(Camera.main.transform.position.x - 5, Camera.main.transform.position.y + 3.3f);
            }
        }
    }
}

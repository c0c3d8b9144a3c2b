/*
 * Moves this object toward a point four units beside the target and mirrors it on x by which side
 * of the target it is on.
 */
using UnityEngine;

public class TestMoveTarget : MonoBehaviour
{
    public GameObject Target;

    private void Update()
    {
        // Three units per second, scaled by frame time so speed does not depend on frame rate.
        float speed = 3 * Time.deltaTime;
        // Moves only while farther than 4 units, aiming at the point 4 units out on its own side;
        // at x=10 with the target at x=0, it heads for x=4.
        if ((transform.position - Target.transform.position).magnitude > 4)
        {
            if(transform.position.x >= Target.transform.position.x)
                transform.position = Vector3.MoveTowards(transform.position, Target.transform.position + new Vector3(4, 0), speed);
            else
                transform.position = Vector3.MoveTowards(transform.position, Target.transform.position + new Vector3(-4, 0), speed);

        }
        // Scale x is 1 when at or right of the target's x and -1 when left of it.
        if (transform.position.x >= Target.transform.position.x)
            transform.localScale = new Vector3(1, 1);
        else
            transform.localScale = new Vector3(-1, 1);
    }
}

/*
 * On a simple tap, paints a tapped object named "Cube" red and restores the previously selected
 * one to a fixed color, so only one cube is red at a time. The tap handler is subscribed on enable
 * and removed on destroy.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

public class CubeSelect : MonoBehaviour {

    private GameObject cube;

    void OnEnable()
    {
        EasyTouch.On_SimpleTap -= On_SimpleTap;
        EasyTouch.On_SimpleTap += On_SimpleTap;
    }

    void OnDestroy()
    {
        EasyTouch.On_SimpleTap -= On_SimpleTap;
    }

	void Start () {
	    cube = null;	
	}
	
    void On_SimpleTap(Gesture gesture)
    {
        if ( gesture.pickedObject != null)
        {
            if (gesture.pickedObject.name == "Cube")
            {
                ResteColor();

                cube = gesture.pickedObject;
                cube.GetComponent<Renderer>().material.color = Color.red;
            }
        }
    }

    /// <summary>
    /// Only the last selected cube is tracked; before the first selection nothing happens.
    /// </summary>
    void ResteColor()
    {
        if ( cube != null)
        {
            cube.GetComponent<Renderer>().material.color = new Color(60f / 255f, 143f / 255f, 201f / 255f);
        }
    }
}

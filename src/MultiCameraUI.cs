/*
 * Toggle handlers that add cam2 or cam3 to the cameras EasyTouch uses for picking, or remove them.
 */
using HedgehogTeam.EasyTouch;
using UnityEngine;

public class MultiCameraUI : MonoBehaviour
{
	public Camera cam2;
	public Camera cam3;


	public void AddCamera2( bool value){
		AddCamera(cam2, value);
	}
	public void AddCamera3( bool value){
		AddCamera(cam3, value);
	}

	public void AddCamera ( Camera cam, bool value){
		if (value){
			EasyTouch.AddCamera(cam, false);
		}
		else{
			EasyTouch.RemoveCamera(cam);
		}
	}

}

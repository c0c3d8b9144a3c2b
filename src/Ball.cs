/*
 * Declares a component class with no fields, methods or behavior.
 */
using UnityEngine;

public class Ball : MonoBehaviour {
	
}

using UnityEngine;

/// <summary>
/// Represents a ProCamera2DPatrol waypoint
/// </summary>
public class PatrolWaypoint : MonoBehaviour
{
	/// <summary>
	/// The chance of the camera stopping at this waypoint
	/// </summary>
	public float StopProbability = .5f;

	/// <summary>
	/// The amount of time to stop in this waypoint
	/// </summary>
	public float StopDuration = 3;

	/// <summary>
	/// The stop duration variation, will add a random value to the @StopDuration 
	/// between -StopDurationVariation and StopDurationVariation
	/// </summary>
	public float StopDurationVariation = 2;
}

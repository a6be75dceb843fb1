using UnityEngine;
/// <summary>
/// Script to control wonder points NPC.
/// </summary>
public class TargetWaypoint : MonoBehaviour 
{

	/// <summary>
	/// World-space position of this waypoint.
	/// </summary>
	public Vector3 GetPosition() 
	{
		return transform.position;
	}
	
	/// <summary>
	/// Position relative to the parent, for callers working in the parent's space.
	/// </summary>
	public Vector3 GetLocalPosition() 
	{
		return transform.localPosition;
	}
}

using UnityEngine;

/// <summary>
/// Orbits its object around rotationCenter's position, about world up, at speed degrees per second.
/// The static rotating flag pauses every instance at once.
/// </summary>
public class CFX_Demo_RotateCamera : MonoBehaviour
{
	public float speed			= 30;
	public Transform rotationCenter;
	public static bool rotating = true;

	void Update ()
	{
		if (rotating) {
			transform.RotateAround (rotationCenter.position, Vector3.up, speed * Time.deltaTime);
		}
	}
}

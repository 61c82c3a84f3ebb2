using UnityEngine;

/// <summary>
/// Turns its object all the time: rotationTo is the turn in degrees per second about each axis.
/// </summary>
public class SelfRotation : MonoBehaviour
{
	public Vector3 rotationTo;

	void Update()
	{
		transform.Rotate(rotationTo * Time.deltaTime, Space.Self);
	}
}

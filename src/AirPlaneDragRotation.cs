using UnityEngine;

/// <summary>
/// Lets the player turn the plane in the hangar by dragging it sideways.
/// </summary>
public class AirPlaneDragRotation : MonoBehaviour
{
	public float degreesPerPixel = 0.5f;

	void OnDrag(Vector2 delta)
	{
		transform.Rotate(new Vector3(0f, -delta.x * degreesPerPixel, 0f), Space.World);
	}
}

// Stand-in for PUN's InputToEvent utility (outside library, absent here): what the pointer is over; no raycasts here.
using UnityEngine;

public class InputToEvent : MonoBehaviour {
	public static GameObject goPointedAt;      // set from outside (no physics picking)
	public static Vector3 inputHitPos;

	static InputToEvent() {
		Engine.Resetting += () => {
			goPointedAt = null;
			inputHitPos = Vector3.zero;
		};
	}
}

/*
 * Turns presses and releases on a control button into game-wide Messenger broadcasts, choosing the
 * message from the serialized action. The left and right turn buttons deactivate themselves while
 * gyro steering is on.
 */
using UnityEngine;

public class PlaneAction : MonoBehaviour {

	public enum Action {undefine, left, right, up, shoot}
	public Action action;
	
	GameObject thisGameobject;
	
	// Use this for initialization
	void Start () {
		thisGameobject = gameObject;
	}

	// Update is called once per frame
	void Update () {
		if (action == Action.left || action == Action.right) {
			if (PlaneProperties.UseGyro) {
				thisGameobject.SetActive(false);
			}
		}
	}

	void OnPress(bool isPressed)
	{
		if (enabled) {
			switch(action) {
				case Action.left:
				case Action.right:
					// A single message serves both turn buttons. The second argument is true for
					// left and false for right.
					Messenger.Broadcast("PlaneTurn", isPressed, action == Action.left);
					break;
				case Action.up:
					Messenger.Broadcast("PlaneDecelerate", isPressed);
					break;
				case Action.shoot: 
					Messenger.Broadcast("PlaneAccelerate", isPressed);
					break;
				default:
					Debug.LogError("Undefined action!");
					break;
			}
		}
	}
}

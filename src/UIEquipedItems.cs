/*
 * Publishes the most recently awakened instance through a static field. Update does nothing.
 */
using UnityEngine;

public class UIEquipedItems : MonoBehaviour {
	public static UIEquipedItems equipedItes;

	void Awake () {
		equipedItes = this;
	}
	
	void Update () {
	
	}
}

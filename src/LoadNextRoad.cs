/*
 * Asks the scene loader for the next road when any collider leaves this trigger.
 */
using UnityEngine;

public class LoadNextRoad : MonoBehaviour {
	void OnTriggerExit(Collider other) {
		SceneLoader.Loader.LoadNextRoad();
	}
}

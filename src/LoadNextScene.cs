/*
 * Asks the scene loader for the next scene when any collider leaves this trigger.
 */
using UnityEngine;

public class LoadNextScene : MonoBehaviour {
	
	void OnTriggerExit(Collider other){
		SceneLoader.Loader.LoadNextScene();	
	}
}

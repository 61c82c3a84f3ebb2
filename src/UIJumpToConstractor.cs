/*
 * When enabled while the camera's current UI equals tUIID, loads the level named after that
 * identifier through LoadingManager.
 */
using UnityEngine;

public class UIJumpToConstractor : MonoBehaviour {

	public UIIdentifier tUIID = UIIdentifier.Unknown;

	private void Start() {
		
	}
	
	private void OnEnable() {
		if(UI3DCameraControl.CurrentUI == tUIID)
		{
			LoadingManager.LoadLevel(tUIID.ToString());
		}
	}
}

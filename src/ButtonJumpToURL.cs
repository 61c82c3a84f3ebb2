/*
 * Opens URL on click, only on the chosen platform when usePlatform is set.
 */
using UnityEngine;



public class ButtonJumpToURL : MonoBehaviour {
	
	public string URL;
	
	public bool usePlatform;
	public RuntimePlatform platform;
	
	void OnClick () {
		if(usePlatform == false || Application.platform == platform)
			Application.OpenURL(URL);
	}
	
}

/*
 * Scales the texture up uniformly so that its x scale reaches at least the screen width.
 */
using UnityEngine;
[RequireComponent(typeof(UITexture))]
public class BackgroundFix : MonoBehaviour {

	UITexture texture;

	void Awake(){
		texture = GetComponent<UITexture>();
	}

	void Start(){
		// Width 1280 over scale 640 gives 2, doubling x and y; z is set to 1.
		float scaleFactor = Screen.currentResolution.width / transform.localScale.x;
		if(scaleFactor >1){
			transform.localScale = new Vector3(this.transform.localScale.x * scaleFactor, this.transform.localScale.y * scaleFactor,1);
		}
	}


	
	
}

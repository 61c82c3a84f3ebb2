/*
 * On click, broadcasts the camera effect message for UIID with 0 and isActive.
 */
using UnityEngine;

public class UI2DCameraAction : MonoBehaviour {
	public UIIdentifier UIID = UIIdentifier.Unknown;
	public bool isActive = true;
	// Use this for initialization
	void Start ()
	{
	
	}
	public void OnClick () {
		if(enabled)
		{
			Messenger.Broadcast<float,bool>("UICameraEffect"+UIID,0,isActive);
		}
	}
}

/*
 * Activates this object in Awake when its Platform field is Android and deactivates it when the
 * field is iOS.
 */
using UnityEngine;

public class Platforms : MonoBehaviour {

	public enum Platform {iOS, Android}
	public Platform platform;
	
	void Awake()
	{
		switch(platform) {
			case Platform.iOS:
				gameObject.SetActive(false);
				break;
			case Platform.Android:
				gameObject.SetActive(true);
				break;
		}
	}
}

/*
 * Changes this object's sprite to match the quality tab that was just clicked. Each of the four
 * handlers sets a sprite only if its tab's checkbox is checked after the click.
 */
using UnityEngine;

public class UIQualityTabs : MonoBehaviour 
{
	public GameObject chkWhite;

	public GameObject chkGreen;

	public GameObject chkBlue;

	public GameObject chkPurple;

	void Awake()
	{
		// The sprite is looked up once here and shared by all four handlers.
		UISprite sprite = gameObject.GetComponent<UISprite>();
		UIEventListener.Get (chkWhite).onClick = delegate(GameObject go) {
			if(go.GetComponent<UICheckbox>().isChecked)
				sprite.spriteName = "gaizhuang_14";
		};
		UIEventListener.Get (chkGreen).onClick = delegate(GameObject go) {
			if(go.GetComponent<UICheckbox>().isChecked)
				sprite.spriteName = "gaizhuang_15";
		};
		UIEventListener.Get (chkBlue).onClick = delegate(GameObject go) {
			if(go.GetComponent<UICheckbox>().isChecked)
				sprite.spriteName = "gaizhuang_16";
		};
		UIEventListener.Get (chkPurple).onClick = delegate(GameObject go) {
			if(go.GetComponent<UICheckbox>().isChecked)
				sprite.spriteName = "gaizhuang_17";
		};
	}
}

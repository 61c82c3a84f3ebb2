/*
 * When OnClick is called, ResourceToLoad is used as a scene name to load or as a URL to open,
 * chosen by ResourceTypeToLoad.
 */
using UnityEngine;


public class OnClickLoadSomething : MonoBehaviour
{
	public enum ResourceTypeOption : byte
	{
		Scene,
		Web,
	}

	public ResourceTypeOption ResourceTypeToLoad;

	public string ResourceToLoad;

	public OnClickLoadSomething()
	{
	}

	public void OnClick()
	{
		switch (this.ResourceTypeToLoad)
		{
		case ResourceTypeOption.Scene:
			Application.LoadLevel(this.ResourceToLoad);
			break;
		case ResourceTypeOption.Web:
			Application.OpenURL(this.ResourceToLoad);
			break;
		}
	}
}

// Stand-in for the Unity Facebook SDK's platform types (outside library, absent here): type-level only, for the game's loaders.
using UnityEngine;

namespace Facebook
{
	public interface IFacebook { }

	public class AndroidFacebook : MonoBehaviour, IFacebook { }

	public static class FBComponentFactory
	{
		public static T GetComponent<T>() where T : MonoBehaviour
		{
			var go = GameObject.Find("UnityFacebookSDKPlugin");
			if (!go)
			{
				go = new GameObject("UnityFacebookSDKPlugin");
				Object.DontDestroyOnLoad(go);
			}
			var c = go.GetComponent<T>();
			return c ? c : go.AddComponent<T>();
		}
	}
}

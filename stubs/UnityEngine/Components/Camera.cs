// Stand-in for Unity's Camera (engine absent here): view settings, no drawing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float depth;

		/// <summary>
		/// Always the whole screen here, where Unity's follows the camera's viewport rect.
		/// </summary>
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
				{
					Camera c = (Camera)o;
					if (c.enabled && c.gameObject.activeInHierarchy) list.Add(c);
				}
				list.Sort((a, b) => a.depth.CompareTo(b.depth));
				return list.ToArray();
			}
		}

		// The first enabled camera tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Camera c in allCameras) if (c.gameObject.tag == "MainCamera") return c;
				return null;
			}
		}
	}
}

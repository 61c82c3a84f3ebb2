// Stand-in for Unity's Camera (engine absent here): view settings and simple screen/world conversion, no drawing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float depth;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public int cullingMask = -1;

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

		// World units per pixel at distance z in front of the camera.
		float UnitsPerPixel(float z)
		{
			float halfHeight = orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return 2f * halfHeight / Mathf.Max(1, pixelHeight);
		}

		// position.z is the distance in front of the camera.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float k = UnitsPerPixel(position.z);
			return transform.position + transform.right * ((position.x - pixelWidth * 0.5f) * k)
				+ transform.up * ((position.y - pixelHeight * 0.5f) * k) + transform.forward * position.z;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 d = position - transform.position;
			float z = Vector3.Dot(d, transform.forward);
			float k = UnitsPerPixel(z);
			if (k == 0f) k = 1f;
			return new Vector3(Vector3.Dot(d, transform.right) / k + pixelWidth * 0.5f, Vector3.Dot(d, transform.up) / k + pixelHeight * 0.5f, z);
		}
	}
}

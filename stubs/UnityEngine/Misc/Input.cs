// Stand-in for Unity's Input (device absent here): fixed values that the host sets through the stand-in-only members.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public float deltaTime;
		public TouchPhase phase;
	}

	public static class Input
	{
		// Stand-in only: the host's device state.
		public static Vector3 acceleration { get; set; }
		public static Vector3 mousePosition { get; set; }
		public static readonly List<Touch> Touches = new List<Touch>();
		public static readonly HashSet<KeyCode> PressedKeys = new HashSet<KeyCode>();
		static readonly Dictionary<KeyCode, int> downAt = new Dictionary<KeyCode, int>(), upAt = new Dictionary<KeyCode, int>();

		static Input() { Engine.Resetting += Reset; }

		static void Reset()
		{
			acceleration = Vector3.zero; mousePosition = Vector3.zero;
			Touches.Clear(); PressedKeys.Clear(); downAt.Clear(); upAt.Clear();
		}

		// Stand-in only, called between frames: GetKeyDown/GetKeyUp answer true during the next frame.
		public static void PressKey(KeyCode key) { PressedKeys.Add(key); downAt[key] = Time.frameCount + 1; }
		public static void ReleaseKey(KeyCode key) { PressedKeys.Remove(key); upAt[key] = Time.frameCount + 1; }

		public static int touchCount { get { return Touches.Count; } }
		public static Touch[] touches { get { return Touches.ToArray(); } }

		public static bool GetKey(KeyCode key) { return PressedKeys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { int f; return downAt.TryGetValue(key, out f) && f == Time.frameCount; }
		public static bool GetKeyUp(KeyCode key) { int f; return upAt.TryGetValue(key, out f) && f == Time.frameCount; }
	}
}

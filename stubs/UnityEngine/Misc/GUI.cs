// Stand-in for Unity's immediate-mode GUI (engine absent here): nothing is drawn and no button is ever pressed.
namespace UnityEngine
{
	public class GUIStyleState
	{
		public Color textColor = Color.black;
		public Texture2D background;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public TextAnchor alignment;

		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			normal = new GUIStyleState { textColor = other.normal.textColor, background = other.normal.background };
			alignment = other.alignment;
		}
	}

	public class GUISkin : Object
	{
		public GUIStyle label = new GUIStyle();
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		static GUISkin _skin;
		public static GUISkin skin { get { if (_skin == null) _skin = new GUISkin(); return _skin; } set { _skin = value; } }
		public static Color color = Color.white;

		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static bool Button(Rect position, string text) { return false; }
		public static bool Button(Rect position, string text, GUIStyle style) { return false; }
		public static void DrawTexture(Rect position, Texture image) { }

		// The window's contents run, as in Unity; nothing moves it, so the same rect comes back.
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			func(id);
			return clientRect;
		}
		public static void DragWindow(Rect position) { }
	}

	public static class GUILayout
	{
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void Label(string text) { }
		public static bool Button(string text) { return false; }
	}
}

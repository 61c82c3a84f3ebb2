using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// A message box: the localised message and its buttons (one OK when no set is given). Pressing a
/// button closes the box and hands the button's index to the callback; 0 is the affirmative one.
/// The view is built at Show time: a "Message" child with a UILabel and "Button0", "Button1"...
/// children, each with a UILabel and a click listener (a click is SendMessage("OnClick")).
/// Boxes shown while another is open stay open too; Current is the newest one still open.
/// </summary>
public static class UIAlert
{
	private static readonly string[] OK = { "OK" };
	private static readonly string[] YesNo = { "Yes", "No" };
	private static readonly string[] Three = { "Yes", "No", "Later" };

	private static List<GameObject> views = new List<GameObject>();

	public static GameObject Current
	{
		get
		{
			views.RemoveAll(view => view == null);
			return views.Count > 0 ? views[views.Count - 1] : null;
		}
	}

	public static void Show(string message)
	{
		Show(message, OK, null);
	}

	public static void Show(string message, UIAlertAction action)
	{
		Show(message, OK, action);
	}

	public static void Show(string message, UIABtns btns, UIAlertAction action)
	{
		Show(message, btns == UIABtns.Three ? Three : YesNo, action);
	}

	private static void Show(string message, string[] buttons, UIAlertAction action)
	{
		GameObject view = new GameObject("UIAlert");
		Object.DontDestroyOnLoad(view);

		AddChild(view, "Message").AddComponent<UILabel>().text = Localization.Localize(message);

		for (int i = 0; i < buttons.Length; i++)
		{
			int idx = i;
			GameObject button = AddChild(view, "Button" + i);
			button.AddComponent<UILabel>().text = Localization.Localize(buttons[i]);
			UIEventListener.Get(button).onClick = delegate(GameObject go)
			{
				Close(view, action, idx);
			};
		}

		views.Add(view);
	}

	private static GameObject AddChild(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	private static void Close(GameObject view, UIAlertAction action, int idx)
	{
		if (!views.Remove(view)) return;	// already answered

		Object.Destroy(view);

		if (action != null) action(idx);
	}
}

using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// The busy indicator. Each tag is one thing being waited for; the view (Current) stays while any
/// tag is shown. A tag stays until it is hidden; the timeout is not used (every caller passes 0).
/// </summary>
public static class UIActivityIndicator
{
	private static HashSet<UIActivityIndicatorTag> shown = new HashSet<UIActivityIndicatorTag>();

	public static GameObject Current { get; private set; }

	/// <summary>
	/// False when the tag is shown already.
	/// </summary>
	public static bool Show(UIActivityIndicatorTag tag, float timeout)
	{
		if (Current == null)
		{
			shown.Clear();
			Current = new GameObject("UIActivityIndicator");
			Object.DontDestroyOnLoad(Current);
		}

		if (shown.Contains(tag)) return false;

		shown.Add(tag);

		return true;
	}

	/// <summary>
	/// False when the tag was not shown.
	/// </summary>
	public static bool Hide(UIActivityIndicatorTag tag)
	{
		if (!shown.Remove(tag)) return false;

		if (shown.Count == 0) Kill();

		return true;
	}

	/// <summary>
	/// Hides every tag at once.
	/// </summary>
	public static void Kill()
	{
		shown.Clear();

		if (Current != null) Object.Destroy(Current);
		Current = null;
	}
}

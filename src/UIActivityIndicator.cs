using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// The busy indicator. Each tag is one thing being waited for; the view (Current) stays while any
/// tag is shown. A tag shown with a timeout above 0 hides itself after that many seconds.
/// </summary>
public static class UIActivityIndicator
{
	private static Dictionary<UIActivityIndicatorTag, ICT> shown = new Dictionary<UIActivityIndicatorTag, ICT>();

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

		if (shown.ContainsKey(tag)) return false;

		ICT timer = null;
		if (timeout > 0f)
		{
			timer = InitCoroutine.Timer(timeout, delegate
			{
				shown[tag] = null;	// the firing timer closes itself
				Hide(tag);
			}, ICTType.Once, true);
			timer.Start();
		}
		shown.Add(tag, timer);

		return true;
	}

	/// <summary>
	/// False when the tag was not shown.
	/// </summary>
	public static bool Hide(UIActivityIndicatorTag tag)
	{
		ICT timer;
		if (!shown.TryGetValue(tag, out timer)) return false;

		shown.Remove(tag);
		if (timer != null && !timer.IsClosed) timer.Close();

		if (shown.Count == 0) Kill();

		return true;
	}

	/// <summary>
	/// Hides every tag at once.
	/// </summary>
	public static void Kill()
	{
		foreach (ICT timer in shown.Values)
		{
			if (timer != null && !timer.IsClosed) timer.Close();
		}
		shown.Clear();

		if (Current != null) Object.Destroy(Current);
		Current = null;
	}
}

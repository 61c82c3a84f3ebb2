using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// A short localised notice shown for a few seconds; notices that come meanwhile wait their turn.
/// The view is a GameObject with a UILabel (Current while shown).
/// </summary>
public static class UIBanner
{
	private const float Duration = 2.5f;

	private static Queue<string> pending = new Queue<string>();

	public static UILabel Current { get; private set; }

	public static void Show(string message)
	{
		if (Current == null)
		{
			pending.Clear();
			Next(message);
		}
		else
		{
			pending.Enqueue(message);
		}
	}

	private static void Next(string message)
	{
		GameObject view = new GameObject("UIBanner");
		Object.DontDestroyOnLoad(view);

		UILabel label = view.AddComponent<UILabel>();
		label.text = Localization.Localize(message);
		Current = label;

		InitCoroutine.Timer(Duration, delegate
		{
			Object.Destroy(view);
			Current = null;

			if (pending.Count > 0) Next(pending.Dequeue());
		}, ICTType.Once, true).Start();
	}
}

// Stand-in for NGUI's Localization (outside library, absent here): looks keys up in the loaded language; the key itself when none is loaded.
using System.Collections.Generic;

public static class Localization
{
	static Dictionary<string, string> mValues = new Dictionary<string, string>();

	static Localization()
	{
		UnityEngine.Engine.Resetting += () => { mValues = new Dictionary<string, string>(); };
	}

	// Host-facing: loads a language's key/value table.
	public static void Load(string language, IDictionary<string, string> values)
	{
		mValues = new Dictionary<string, string>(values);
	}

	public static string Localize(string key)
	{
		string val;
		if (key != null && mValues.TryGetValue(key, out val)) return val;
		return key;
	}
}

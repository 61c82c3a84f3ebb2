// Stand-in for Unity's PlayerPrefs (engine absent here): in memory, kept in playerprefs.txt in the data folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (s_values != null) return s_values;
				s_values = new Dictionary<string, object>();
				if (!File.Exists(FilePath)) return s_values;
				foreach (string line in File.ReadAllLines(FilePath))
				{
					// Unity keeps prefs in the registry on Windows or in a plist on macOS. Here
					// each line holds a type letter (i, f or s), the key and the value, separated
					// by tabs and with backslash escapes. A line without exactly three fields is
					// skipped.
					string[] p = line.Split('\t');
					if (p.Length != 3) continue;
					string key = Unescape(p[1]), v = Unescape(p[2]);
					if (p[0] == "i") s_values[key] = int.Parse(v, CultureInfo.InvariantCulture);
					else if (p[0] == "f") s_values[key] = float.Parse(v, CultureInfo.InvariantCulture);
					else s_values[key] = v;
				}
				return s_values;
			}
		}

		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; }
		public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }

		public static void Save()
		{
			if (s_values == null) return;
			StringBuilder sb = new StringBuilder();
			foreach (var kv in s_values)
			{
				string t = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(t).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			File.WriteAllText(FilePath, sb.ToString());
		}

		internal static void Reload() { s_values = null; }

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}
	}
}

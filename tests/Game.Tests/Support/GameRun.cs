// Test support: each test starts the app anew. The engine stand-in's Reset ends a run; the game's
// own static fields are set back as a new process would have them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

public static class GameRun
{
	[ModuleInitializer]
	internal static void Setup()
	{
		// Every web request of the game goes to the local server, never out.
		LocalWeb.Start();
		Environment.SetEnvironmentVariable("HTTP_PROXY", LocalWeb.Url);
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory("game-data").FullName);
	}

	/// <summary>A first run on a new, empty data folder.</summary>
	public static string Fresh()
	{
		Engine.Reset();
		string dir = Directory.CreateTempSubdirectory("game-data").FullName;
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
		LocalWeb.Now = null;
		ResetStatics();
		return dir;
	}

	/// <summary>The app closed and started again on the same data folder.</summary>
	public static void Restart()
	{
		Engine.Reset();
		ResetStatics();
	}

	// The game's static fields as a new process has them, taken once after every type initializer
	// ran: values are copied back, collections and helper objects made anew, components re-added.
	static List<KeyValuePair<FieldInfo, Func<object>>> initial;

	static void ResetStatics()
	{
		Engine.SceneLoading = null;
		if (initial == null)
		{
			initial = new List<KeyValuePair<FieldInfo, Func<object>>>();
			foreach (Type t in typeof(GamingManager).Assembly.GetTypes())
			{
				if (t.ContainsGenericParameters) continue;
				RuntimeHelpers.RunClassConstructor(t.TypeHandle);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly)
						initial.Add(new KeyValuePair<FieldInfo, Func<object>>(f, Maker(f.GetValue(null))));
			}
		}
		foreach (var field in initial)
			field.Key.SetValue(null, field.Value());
		// xDataPrefs' type initializer makes its xData manager when the first run touches it.
		new GameObject("xData").AddComponent<xData>();
	}

	static Func<object> Maker(object value)
	{
		if (value == null || value is string || value.GetType().IsValueType) return () => value;
		Component c = value as Component;
		if (c != null)
		{
			string name = c.gameObject.name;
			Type type = c.GetType();
			return () => new GameObject(name).AddComponent(type);
		}
		Array array = value as Array;
		if (array != null) return () => array.Clone();
		Type t = value.GetType();
		if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return () => value;
		return () => Activator.CreateInstance(t, true);
	}
}

// Test support: each test starts the app anew. The engine stand-in's Reset ends a run; the game's
// own static fields are set back as a new process would have them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using UnityEngine;
using Object = UnityEngine.Object;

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
		UnityEngine.Random.seed = 1;	// each test draws the same numbers every time
		return dir;
	}

	/// <summary>The app closed and started again on the same data folder.</summary>
	public static void Restart()
	{
		Engine.Reset();
		ResetStatics();
	}

	// The game's static fields as a new process has them: every field back to its default, then
	// every type initializer run again (a new process runs each at its first use). What they make
	// (xData's manager and store, the store's message handler...) lives through the run.
	static List<Action> initializers;

	static void ResetStatics()
	{
		Engine.SceneLoading = null;
		if (initializers == null)
		{
			initializers = new List<Action>();
			List<Action> makers = new List<Action>();	// initializers that make objects run after the rest
			foreach (Type t in typeof(GamingManager).Assembly.GetTypes())
			{
				if (t.ContainsGenericParameters) continue;
				int objects = Object.FindObjectsOfType<GameObject>().Length;
				RuntimeHelpers.RunClassConstructor(t.TypeHandle);
				bool makes = Object.FindObjectsOfType<GameObject>().Length > objects;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly)
					{
						FieldInfo field = f;
						object none = f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null;
						initializers.Insert(0, () => field.SetValue(null, none));
					}
				if (t.TypeInitializer == null) continue;
				DynamicMethod rerun = new DynamicMethod("rerun", null, Type.EmptyTypes, t.Module, true);
				ILGenerator il = rerun.GetILGenerator();
				il.Emit(OpCodes.Call, t.TypeInitializer);
				il.Emit(OpCodes.Ret);
				(makes ? makers : initializers).Add((Action)rerun.CreateDelegate(typeof(Action)));
			}
			initializers.AddRange(makers);
			Engine.Reset();	// the objects that the first type initializers made belong to no run
		}
		foreach (Action initialize in initializers)
			initialize();
		foreach (GameObject go in Object.FindObjectsOfType<GameObject>())
			if (go.transform.parent == null) Object.DontDestroyOnLoad(go);
	}
}

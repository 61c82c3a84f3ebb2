// Stand-in for Unity's Application (engine absent here): data folder, level loading through the host's hook, URLs and Quit recorded.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static readonly List<string> Levels = new List<string>();      // stand-in only: level names by index (build order); new names are appended
		public static readonly List<string> OpenedUrls = new List<string>();  // stand-in only
		public static bool QuitCalled;                                        // stand-in only

		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static bool isEditor { get; set; }
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static bool isPlaying { get { return true; } }
		public static bool runInBackground { get; set; }
		public static int targetFrameRate { get; set; } = -1;
		public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;

		static int s_loadedLevel;
		static string s_loadedLevelName = "";
		static readonly List<(AsyncOperation op, string name, bool additive, int frame)> s_pending = new List<(AsyncOperation, string, bool, int)>();

		// UNITY_PERSISTENT_DATA_PATH, else a folder under the temp dir; created on use.
		public static string persistentDataPath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(p)) p = Path.Combine(Path.GetTempPath(), "unity-standin-data");
				Directory.CreateDirectory(p);
				return p;
			}
		}

		public static int loadedLevel { get { return s_loadedLevel; } }
		public static string loadedLevelName { get { return s_loadedLevelName; } }

		public static void LoadLevel(string name) { Load(name, false); }
		public static void LoadLevel(int index) { if (NameOf(index) != null) Load(NameOf(index), false); }
		public static AsyncOperation LoadLevelAsync(string name) { return Queue(name, false); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Queue(name, true); }

		public static void OpenURL(string url) { OpenedUrls.Add(url); }
		public static void Quit() { QuitCalled = true; }

		static string NameOf(int index)
		{
			if (index >= 0 && index < Levels.Count) return Levels[index];
			Debug.LogError("Level index " + index + " is not in the build");
			return null;
		}

		static AsyncOperation Queue(string name, bool additive)
		{
			AsyncOperation op = new AsyncOperation();
			if (name != null) s_pending.Add((op, name, additive, Time.s_frame));
			return op;
		}

		// Async loads complete on a later frame than the one that asked.
		internal static void RunPendingLoads()
		{
			foreach (var p in s_pending.ToArray())
			{
				if (p.frame >= Time.s_frame) continue;
				s_pending.Remove(p);
				Load(p.name, p.additive);
				p.op.isDone = true;
			}
		}

		// A single load destroys all but the kept objects; then the host fills the scene; then OnLevelWasLoaded.
		static void Load(string name, bool additive)
		{
			int index = Levels.IndexOf(name);
			if (index < 0) { Levels.Add(name); index = Levels.Count - 1; }
			if (!additive)
			{
				foreach (GameObject go in Engine.s_objects.ToArray())
					if (!go.m_destroyed && go.m_transform.m_parent == null && !go.m_keep) Engine.DestroyNow(go);
				s_loadedLevel = index;
				s_loadedLevelName = name;
				Time.s_levelLoad = Time.s_time;
			}
			Engine.SceneLoading?.Invoke(name);
			if (!additive) Engine.SendToAll("OnLevelWasLoaded", index, true);
		}

		internal static void Reset()
		{
			s_loadedLevel = 0; s_loadedLevelName = "";
			s_pending.Clear(); OpenedUrls.Clear(); QuitCalled = false;
			runInBackground = false; targetFrameRate = -1; backgroundLoadingPriority = ThreadPriority.BelowNormal;
		}
	}
}

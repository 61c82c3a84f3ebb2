// Stand-in-only driver of the engine stand-in (Unity's player loop is absent here): frames, life cycle, destroy, reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Engine
	{
		public static float FrameTime = 1f / 30f;            // deltaTime of one frame at timeScale 1
		public static event Action Resetting;                // other stand-ins clear their static state here
		public static Action<string> SceneLoading;           // host hook: fill the scene of this name
		public static readonly List<Exception> Exceptions = new List<Exception>();   // thrown by game code the engine called

		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		internal static readonly List<Component> s_live = new List<Component>();
		internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		internal static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
		static readonly List<Component> s_startQueue = new List<Component>();
		static readonly List<KeyValuePair<Object, double>> s_destroyQueue = new List<KeyValuePair<Object, double>>();
		internal static int s_phase;                          // Phase* below while a frame runs
		internal const int PhaseNone = 0, PhaseFixed = 1, PhaseNormal = 2, PhaseEndOfFrame = 3;
		[ThreadStatic] internal static GameObject s_owner;   // the GameObject whose component is being constructed

		internal class InvokeEntry { public MonoBehaviour owner; public string name; public double due; public float repeat; public int frame; }

		// Runs frames: Start of new scripts, FixedUpdate (per fixed step), Update, coroutines and Invoke, LateUpdate,
		// WaitForEndOfFrame, then the destroy queue.
		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++) Frame();
		}

		// Frames until that much game time has passed, at most as many frames as the time takes at timeScale 1.
		public static void Run(float seconds)
		{
			double end = Time.s_time + seconds - 1e-6;
			int max = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
			for (int i = 0; i < max && Time.s_time < end; i++) Frame();
		}

		public static bool RunUntil(Func<bool> done, int maxFrames = 10000)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (done()) return true;
				Frame();
			}
			return done();
		}

		// A new run of the app on the same data folder.
		public static void Reset()
		{
			SendToAll("OnApplicationQuit", null, false);
			foreach (GameObject go in s_objects.ToArray())
				if (!go.m_destroyed && go.m_transform.m_parent == null) DestroyNow(go);
			PlayerPrefs.Save();
			s_objects.Clear(); s_live.Clear(); s_coroutines.Clear(); s_invokes.Clear();
			s_startQueue.Clear(); s_destroyQueue.Clear();
			WWW.s_pending.Clear();
			Time.Reset();
			Application.Reset();
			PlayerPrefs.Reload();
			Exceptions.Clear();
			Resetting?.Invoke();
		}

		public static void Pause(bool paused) { SendToAll("OnApplicationPause", paused, true); }

		// Stand-in only: turns a hierarchy into a prefab-like asset: no life cycle, not found, kept across loads;
		// Instantiate makes live copies. Build it inactive (SetActive(false) on the root) so no Awake runs; the root
		// is then made active again.
		public static GameObject MakePrefab(GameObject root)
		{
			if (root.activeInHierarchy) Deactivate(root);
			List<GameObject> all = new List<GameObject>();
			CollectTree(root, all);
			foreach (GameObject go in all)
			{
				go.m_isAsset = true;
				s_objects.Remove(go);
				foreach (Component c in go.m_components) s_live.Remove(c);
			}
			root.m_activeSelf = true;
			return root;
		}

		static void Frame()
		{
			Time.BeginFrame();
			WWW.CompletePending();
			RunStarts();
			Time.s_fixedAccum += Time.s_delta;
			while (Time.fixedDeltaTime > 0f && Time.s_fixedAccum >= Time.fixedDeltaTime - 1e-6)
			{
				Time.s_fixedAccum -= Time.fixedDeltaTime;
				Time.s_fixedCount++;
				s_phase = PhaseFixed;
				// No physics step follows FixedUpdate here, so this loop makes none of Unity's
				// OnTrigger or OnCollision calls.
				CallAll("FixedUpdate");
				RunCoroutines(PhaseFixed);
				RunStarts();
			}
			s_phase = PhaseNormal;
			// Only FixedUpdate, Update and LateUpdate are sent each frame; Unity's OnGUI and
			// render callbacks never run here.
			CallAll("Update");
			Application.RunPendingLoads();
			RunInvokes();
			RunCoroutines(PhaseNormal);
			CallAll("LateUpdate");
			s_phase = PhaseEndOfFrame;
			RunCoroutines(PhaseEndOfFrame);
			RunDestroyQueue();
			s_phase = PhaseNone;
			s_objects.RemoveAll(g => g.m_destroyed);
			s_live.RemoveAll(c => c.m_destroyed);
			s_coroutines.RemoveAll(c => c.m_done);
		}

		// ---- life cycle ----

		internal static Component Create(Type type, GameObject go)
		{
			GameObject prev = s_owner;
			s_owner = go;
			try { Component c = (Component)Activator.CreateInstance(type, true); c.m_gameObject = go; if (c is MonoBehaviour) Serialized.FillDefaults(c, 0); return c; }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
			finally { s_owner = prev; }
		}

		// A component of an object that is (now) active: Awake once, then OnEnable if enabled.
		internal static void BecameActive(Component c)
		{
			if (c.m_destroyed || c is Transform) return;
			if (!c.m_awoken)
			{
				c.m_awoken = true;
				s_live.Add(c);
				Messages.CallOwn(c, "Awake");
			}
			if (!c.m_destroyed && c.ActiveAndEnabled) Enable(c);
		}

		static void Enable(Component c)
		{
			if (c.m_enableSent) return;
			c.m_enableSent = true;
			Messages.CallOwn(c, "OnEnable");
			if (!c.m_started && !c.m_startQueued) { c.m_startQueued = true; s_startQueue.Add(c); }
		}

		static void Disable(Component c)
		{
			if (!c.m_enableSent) return;
			c.m_enableSent = false;
			Messages.CallOwn(c, "OnDisable");
		}

		internal static void EnabledChanged(Behaviour b)
		{
			GameObject go = b.m_gameObject;
			if (go == null || go.m_isAsset || b.m_destroyed || !go.activeInHierarchy) return;
			if (!b.m_awoken) BecameActive(b);
			else if (b.m_enabled) Enable(b);
			else Disable(b);
		}

		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			if (go.m_isAsset || go.m_destroyed) return;
			bool now = go.activeInHierarchy;
			if (now && !wasActive) Activate(go);
			else if (!now && wasActive) Deactivate(go);
		}

		internal static void Activate(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray())
			{
				if (!go.activeInHierarchy) return;
				BecameActive(c);
			}
			foreach (Transform ch in go.m_transform.m_children.ToArray())
				if (ch.m_gameObject.m_activeSelf && go.activeInHierarchy) Activate(ch.m_gameObject);
		}

		// Unity stops the coroutines of an object that is deactivated.
		static void Deactivate(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray())
			{
				Disable(c);
				if (c is MonoBehaviour mb) StopCoroutines(mb);
			}
			foreach (Transform ch in go.m_transform.m_children.ToArray())
				if (ch.m_gameObject.m_activeSelf) Deactivate(ch.m_gameObject);
		}

		static void RunStarts()
		{
			while (s_startQueue.Count > 0)
			{
				Component[] batch = s_startQueue.ToArray();
				s_startQueue.Clear();
				foreach (Component c in batch)
				{
					c.m_startQueued = false;
					if (c.m_destroyed || c.m_started || !c.ActiveAndEnabled) continue;
					c.m_started = true;
					MethodInfo m = Messages.Find(c.GetType(), "Start", false);
					if (m == null) continue;
					if (Messages.Call(c, m, null) is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e, null);
				}
			}
		}

		static void CallAll(string message)
		{
			foreach (Component c in s_live.ToArray())
			{
				if (c.m_destroyed || !c.m_started || !c.ActiveAndEnabled) continue;
				MethodInfo m = Messages.Find(c.GetType(), message, false);
				if (m != null) Messages.Call(c, m, null);
			}
		}

		// To every MonoBehaviour of an active object.
		internal static void SendToAll(string message, object arg, bool hasArg)
		{
			foreach (GameObject go in s_objects.ToArray())
			{
				if (go.m_destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.m_components.ToArray())
				{
					if (!(c is MonoBehaviour) || c.m_destroyed) continue;
					MethodInfo m = Messages.Find(c.GetType(), message, hasArg);
					if (m != null) Messages.Call(c, m, arg);
				}
			}
		}

		internal static void CollectTree(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform ch in go.m_transform.m_children) CollectTree(ch.m_gameObject, into);
		}

		internal static void Report(Exception e)
		{
			Exceptions.Add(e);
			Debug.LogException(e);
		}

		// ---- destroy ----

		internal static void QueueDestroy(Object obj, float t)
		{
			s_destroyQueue.Add(new KeyValuePair<Object, double>(obj, t > 0f ? Time.s_time + t : -1.0));
		}

		static void RunDestroyQueue()
		{
			for (bool any = true; any; )
			{
				any = false;
				foreach (var kv in s_destroyQueue.ToArray())
				{
					if (kv.Value >= 0 && Time.s_time < kv.Value - 1e-6) continue;
					s_destroyQueue.Remove(kv);
					DestroyNow(kv.Key);
					any = true;
				}
			}
		}

		internal static void DestroyNow(Object o)
		{
			if (Object.IsNull(o) || o.m_destroying) return;
			if (o is GameObject go) DestroyTree(go);
			else if (o is Transform) Debug.LogError("Destroying the Transform component is not allowed; destroy the GameObject");
			else if (o is Component c)
			{
				c.m_destroying = true;
				Disable(c);
				if (c is MonoBehaviour mb) { StopCoroutines(mb); s_invokes.RemoveAll(i => i.owner == mb); }
				if (c.m_awoken) Messages.CallOwn(c, "OnDestroy");
				c.m_gameObject?.m_components.Remove(c);
				c.m_destroyed = true;
			}
			else o.m_destroyed = true;
		}

		// OnDisable to all the tree, then OnDestroy to all, as in Unity.
		static void DestroyTree(GameObject root)
		{
			List<GameObject> all = new List<GameObject>();
			CollectTree(root, all);
			foreach (GameObject go in all) go.m_destroying = true;
			foreach (GameObject go in all)
				foreach (Component c in go.m_components.ToArray())
				{
					Disable(c);
					if (c is MonoBehaviour mb) { StopCoroutines(mb); s_invokes.RemoveAll(i => i.owner == mb); }
				}
			foreach (GameObject go in all)
				foreach (Component c in go.m_components.ToArray())
					if (c.m_awoken && !c.m_destroyed) Messages.CallOwn(c, "OnDestroy");
			Transform p = root.m_transform.m_parent;
			if (p != null) p.m_children.Remove(root.m_transform);
			foreach (GameObject go in all)
			{
				go.m_destroyed = true;
				foreach (Component c in go.m_components) c.m_destroyed = true;
			}
		}

		// ---- coroutines and Invoke ----

		internal static bool CanRunCoroutine(MonoBehaviour owner)
		{
			if (!Object.IsNull(owner) && owner.m_gameObject != null && !owner.m_gameObject.m_isAsset && owner.m_gameObject.activeInHierarchy) return true;
			Debug.LogError("Coroutine couldn't be started because the game object '" + owner?.name + "' is inactive!");
			return false;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null || !CanRunCoroutine(owner)) return null;
			Coroutine co = new Coroutine(owner, routine, name);
			s_coroutines.Add(co);
			co.Advance();
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in s_coroutines.ToArray())
				if (c.m_owner == (object)owner) c.Stop();
		}

		static void RunCoroutines(int phase)
		{
			foreach (Coroutine c in s_coroutines.ToArray())
			{
				if (c.m_done) continue;
				if (!c.OwnerRunning) c.Stop();
				else if (c.Ready(phase)) c.Advance();
			}
		}

		internal static void AddInvoke(MonoBehaviour owner, string name, float time, float repeat)
		{
			s_invokes.Add(new InvokeEntry { owner = owner, name = name, due = Time.s_time + time, repeat = repeat, frame = Time.s_frame });
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry i in s_invokes.ToArray())
			{
				if (!s_invokes.Contains(i)) continue;
				if (Object.IsNull(i.owner)) { s_invokes.Remove(i); continue; }
				if (i.frame >= Time.s_frame || Time.s_time < i.due - 1e-6) continue;
				if (i.repeat > 0f) i.due += i.repeat; else s_invokes.Remove(i);
				if (!i.owner.m_gameObject.activeInHierarchy) continue;
				MethodInfo m = Messages.Find(i.owner.GetType(), i.name, false);
				if (m != null) Messages.Call(i.owner, m, null);
				else Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.name + " couldn't be called.");
			}
		}
	}
}

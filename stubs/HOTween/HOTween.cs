// Stand-in for HOTween's static HOTween class (outside library, absent here): makes tweens and runs them each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween {
	public static class HOTween {
		public static EaseType defEaseType = EaseType.EaseOutQuad;
		public static UpdateType defUpdateType = UpdateType.Update;
		static readonly List<ABSTweenComponent> tweens = new List<ABSTweenComponent>();
		static HOTweenHost host;

		static HOTween() {
			Engine.Resetting += () => {
				tweens.Clear();
				host = null;
				defEaseType = EaseType.EaseOutQuad;
				defUpdateType = UpdateType.Update;
			};
		}

		public static void Init(bool permanentInstance, bool renameInstanceToCountTweens, bool allowEditorTweens) {
			EnsureHost();
		}

		// Tweens the named fields/properties of target from their current values to the given ones.
		public static Tweener To(object target, float duration, TweenParms parms) {
			Tweener t = new Tweener(target, duration, parms, false, 0, 0);
			Add(t);
			return t;
		}

		// Shakes the named properties around their current values by the given offsets.
		public static Tweener Shake(object target, float duration, TweenParms parms, float amplitude, float period) {
			Tweener t = new Tweener(target, duration, parms, true, amplitude, period);
			Add(t);
			return t;
		}

		public static void Restart() {
			foreach (ABSTweenComponent t in tweens.ToArray()) t.Restart();
		}

		public static void Pause() {
			foreach (ABSTweenComponent t in tweens) t.Pause();
		}

		internal static void Add(ABSTweenComponent t) {
			if (!tweens.Contains(t)) tweens.Add(t);
			EnsureHost();
		}

		internal static void Remove(ABSTweenComponent t) { tweens.Remove(t); }

		static void EnsureHost() {
			if (host != null) return;
			GameObject go = new GameObject("HOTween");
			UnityEngine.Object.DontDestroyOnLoad(go);
			host = go.AddComponent<HOTweenHost>();
		}

		internal static void Tick(UpdateType type, float dt) {
			foreach (ABSTweenComponent t in tweens.ToArray()) {
				if (t.parms.updateType != type) continue;
				try { t.Step(dt); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}
	}

	// The hidden persistent object whose frames drive every tween.
	internal class HOTweenHost : MonoBehaviour {
		void Update() {
			HOTween.Tick(UpdateType.Update, Time.deltaTime);
		}

		void FixedUpdate() {
			HOTween.Tick(UpdateType.FixedUpdate, Time.fixedDeltaTime);
		}
	}
}

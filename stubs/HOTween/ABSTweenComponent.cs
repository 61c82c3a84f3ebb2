// Stand-in for HOTween's common tween/sequence base (outside library, absent here): time, loops, callbacks, play state.
using System;

namespace Holoville.HOTween {
	public abstract class ABSTweenComponent : IHOTweenComponent {
		internal ABSTweenParms parms;
		internal float duration;          // one loop
		internal bool started;
		float loopTime, waited;
		int stepsDone, version;
		bool paused;

		public bool destroyed { get; private set; }
		public bool isComplete { get; private set; }
		public abstract bool isEmpty { get; }

		internal virtual bool TargetGone { get { return false; } }
		internal abstract void Startup();
		// t: progress (0..1) through the current loop; back: the loop runs end to start (yoyo).
		internal abstract void Apply(float t, bool back);

		internal void Setup(float duration, ABSTweenParms p) {
			this.duration = duration;
			parms = p;
			loopTime = waited = 0;
			stepsDone = 0;
			started = false;
			isComplete = false;
			paused = p.paused;
			version++;
			if (destroyed) {
				destroyed = false;
				HOTween.Add(this);
			}
		}

		public void Play() { paused = false; }
		public void PlayForward() { paused = false; }
		public void Pause() { paused = true; }

		// Back to the start values, and playing.
		public void Restart() {
			if (destroyed) return;
			version++;
			loopTime = waited = 0;
			stepsDone = 0;
			isComplete = false;
			paused = false;
			if (!started) Begin();
			Apply(0, false);
		}

		public void Kill() {
			if (destroyed) return;
			destroyed = true;
			HOTween.Remove(this);
		}

		internal void Begin() {
			started = true;
			Startup();
			parms.onStart.Invoke(this);
		}

		bool IsBack(int loop) { return loop % 2 == 1 && parms.loopType != LoopType.Restart; }

		// Span of all loops (an endless tween counts once), for sequences.
		internal float Span { get { return duration * Math.Max(1, parms.loops); } }

		internal void ApplyTime(float time) {
			int n = Math.Max(1, parms.loops);
			int loop = duration > 0 ? Math.Min((int)(time / duration), n - 1) : n - 1;
			float t = duration > 0 ? Math.Min(1f, (time - loop * duration) / duration) : 1f;
			Apply(t, IsBack(loop));
		}

		// One frame. A step ends exactly at its boundary; OnStepComplete, then OnComplete after the last.
		internal void Step(float dt) {
			if (destroyed || paused || isComplete) return;
			if (TargetGone) { Kill(); return; }
			if (waited < parms.delay) {
				waited += dt;
				if (waited < parms.delay) return;
				dt = waited - parms.delay;
			}
			int v = version;
			if (!started) {
				Begin();
				if (v != version || destroyed) return;
			}
			loopTime = Math.Min(loopTime + dt, Math.Max(0f, duration));
			Apply(duration > 0 ? loopTime / duration : 1f, IsBack(stepsDone));
			parms.onUpdate.Invoke(this);
			if (v != version || destroyed || loopTime < duration) return;
			stepsDone++;
			if (parms.loops >= 0 && stepsDone >= Math.Max(1, parms.loops)) isComplete = true;
			else loopTime = 0;
			parms.onStepComplete.Invoke(this);
			if (v != version || destroyed || !isComplete) return;
			parms.onComplete.Invoke(this);
			if (v == version && parms.autoKill) Kill();
		}
	}
}

// Stand-in for HOTween's Tweener (outside library, absent here): tweens fields/properties of one target.
using System;
using Holoville.HOTween.Core.Easing;
using Holoville.HOTween.Plugins.Core;

namespace Holoville.HOTween {
	public class Tweener : ABSTweenComponent {
		readonly object target;
		readonly bool shake;
		readonly float amplitude, period;

		internal Tweener(object target, float duration, TweenParms p, bool shake, float amplitude, float period) {
			this.target = target;
			this.shake = shake;
			this.amplitude = amplitude;
			this.period = period;
			Setup(duration, p);
		}

		public override bool isEmpty { get { return destroyed || parms.props.Count == 0; } }

		internal override bool TargetGone { get { return target is UnityEngine.Object o && o == null; } }

		// New properties, duration and settings for the same target; starts over from the current values.
		public void ResetAndChangeParms(TweenType tweenType, float newDuration, TweenParms newParms) {
			Setup(newDuration, newParms);
		}

		internal override void Startup() {
			foreach (PropPlugin p in parms.props) p.Startup(target, shake);
		}

		internal override void Apply(float t, bool back) {
			float f;
			if (shake) f = Wave(back ? 1 - t : t);
			else if (back && parms.loopType == LoopType.YoyoInverse) f = 1 - EaseCurves.Evaluate(parms.ease, t);
			else f = EaseCurves.Evaluate(parms.ease, back ? 1 - t : t);
			foreach (PropPlugin p in parms.props) p.Apply(target, f);
		}

		// A shake swings around the start by the given offset, dying away to rest at the end;
		// period is one swing as a fraction of the duration, amplitude (at least 1) scales the swing.
		float Wave(float t) {
			return Math.Max(1f, amplitude) * (1 - t) * (float)Math.Sin(2 * Math.PI * t / Math.Max(0.05f, period));
		}
	}
}

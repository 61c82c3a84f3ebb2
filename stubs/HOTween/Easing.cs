// Stand-in for HOTween's easing equations (outside library, absent here): own sine and power curves.
using System;

namespace Holoville.HOTween.Core.Easing {
	public static class EaseCurves {
		// t in [0,1] -> eased progress in [0,1].
		public static float Evaluate(EaseType type, float t) {
			if (type == EaseType.Linear) return t;
			int family = ((int)type - 1) / 3;   // 0 sine, 1 quad, 2 cubic, 3 quart
			int kind = ((int)type - 1) % 3;     // 0 in, 1 out, 2 in-out
			if (family == 0) {
				if (kind == 0) return 1f - (float)Math.Cos(t * Math.PI / 2);
				if (kind == 1) return (float)Math.Sin(t * Math.PI / 2);
				return (1f - (float)Math.Cos(t * Math.PI)) / 2f;
			}
			int p = family + 1;
			if (kind == 0) return (float)Math.Pow(t, p);
			if (kind == 1) return 1f - (float)Math.Pow(1 - t, p);
			return t < 0.5f ? 0.5f * (float)Math.Pow(2 * t, p) : 1f - 0.5f * (float)Math.Pow(2 - 2 * t, p);
		}
	}
}

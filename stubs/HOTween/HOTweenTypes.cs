// Stand-in for HOTween's enums, IHOTweenComponent and TweenEvent (outside library, absent here).
namespace Holoville.HOTween {
	public enum EaseType {
		Linear,
		EaseInSine, EaseOutSine, EaseInOutSine,
		EaseInQuad, EaseOutQuad, EaseInOutQuad,
		EaseInCubic, EaseOutCubic, EaseInOutCubic,
		EaseInQuart, EaseOutQuart, EaseInOutQuart
	}

	public enum LoopType { Restart, Yoyo, YoyoInverse }

	public enum UpdateType { Update, FixedUpdate }

	// Both kinds tween from the current values to the given ones.
	public enum TweenType { To, Standard }

	public interface IHOTweenComponent { }

	// Handed to callbacks that take parameters: the tween and the extra arguments given with the callback.
	public class TweenEvent {
		public readonly IHOTweenComponent tween;
		public readonly object[] parms;

		public TweenEvent(IHOTweenComponent tween, object[] parms) {
			this.tween = tween;
			this.parms = parms;
		}
	}
}

namespace Holoville.HOTween.Core {
	public static class TweenDelegate {
		public delegate void TweenCallback();
		public delegate void TweenCallbackWParms(TweenEvent p_callbackData);
	}
}

namespace Holoville.HOTween.Path {
	// src imports this namespace but calls nothing in it (no path tweens are made).
	public static class PathNamespace { }
}

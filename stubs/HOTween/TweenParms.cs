// Stand-in for HOTween's TweenParms and SequenceParms (outside library, absent here): fluent settings of a tween.
using System.Collections.Generic;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins.Core;

namespace Holoville.HOTween {
	// One callback: plain, or with a TweenEvent carrying the extra arguments.
	internal struct CallbackSlot {
		internal TweenDelegate.TweenCallback plain;
		internal TweenDelegate.TweenCallbackWParms withParms;
		internal object[] parms;

		internal CallbackSlot(TweenDelegate.TweenCallback plain, TweenDelegate.TweenCallbackWParms withParms, object[] parms) {
			this.plain = plain;
			this.withParms = withParms;
			this.parms = parms;
		}

		internal void Invoke(IHOTweenComponent tween) {
			if (plain != null) plain();
			if (withParms != null) withParms(new TweenEvent(tween, parms));
		}
	}

	public abstract class ABSTweenParms {
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal bool autoKill = true;
		internal bool paused;
		internal float delay;
		internal EaseType ease = HOTween.defEaseType;
		internal UpdateType updateType = HOTween.defUpdateType;
		internal CallbackSlot onStart, onUpdate, onStepComplete, onComplete;
		internal readonly List<PropPlugin> props = new List<PropPlugin>();
	}

	public class TweenParms : ABSTweenParms {
		public TweenParms Prop(string p_propName, object p_endVal) { return Prop(p_propName, p_endVal, false); }

		public TweenParms Prop(string p_propName, object p_endVal, bool p_isRelative) {
			props.Add(new PropPlugin(p_propName, p_endVal, p_isRelative));
			return this;
		}

		// count -1 loops for ever.
		public TweenParms Loops(int count, LoopType type) { loops = count; loopType = type; return this; }
		public TweenParms AutoKill(bool active) { autoKill = active; return this; }
		public TweenParms Ease(EaseType type) { ease = type; return this; }
		public TweenParms Delay(float seconds) { delay = seconds; return this; }
		public TweenParms UpdateType(UpdateType type) { updateType = type; return this; }
		public TweenParms Pause() { paused = true; return this; }

		public TweenParms OnStart(TweenDelegate.TweenCallback f) { onStart = new CallbackSlot(f, null, null); return this; }
		public TweenParms OnUpdate(TweenDelegate.TweenCallback f) { onUpdate = new CallbackSlot(f, null, null); return this; }

		public TweenParms OnStepComplete(TweenDelegate.TweenCallbackWParms f, params object[] parms) {
			onStepComplete = new CallbackSlot(null, f, parms);
			return this;
		}

		/// <summary>
		/// Either OnComplete form replaces the whole slot, so a later call drops the callback set
		/// by the other form; HOTween keeps the plain and parameter callbacks in separate fields
		/// and runs both.
		/// </summary>
		public TweenParms OnComplete(TweenDelegate.TweenCallback f) { onComplete = new CallbackSlot(f, null, null); return this; }

		public TweenParms OnComplete(TweenDelegate.TweenCallbackWParms f, params object[] parms) {
			onComplete = new CallbackSlot(null, f, parms);
			return this;
		}
	}

	public class SequenceParms : ABSTweenParms {
		public SequenceParms Loops(int count, LoopType type) { loops = count; loopType = type; return this; }
		public SequenceParms AutoKill(bool active) { autoKill = active; return this; }
	}
}

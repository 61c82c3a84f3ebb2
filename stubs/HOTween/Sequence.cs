// Stand-in for HOTween's Sequence (outside library, absent here): plays appended tweens one after another.
using System.Collections.Generic;

namespace Holoville.HOTween {
	public class Sequence : ABSTweenComponent {
		readonly List<Tweener> items = new List<Tweener>();

		public Sequence(SequenceParms p) {
			Setup(0, p);
			HOTween.Add(this);
		}

		public override bool isEmpty { get { return destroyed || items.Count == 0; } }

		// The tween leaves HOTween's own list and runs only as part of this sequence.
		public void Append(Tweener t) {
			HOTween.Remove(t);
			items.Add(t);
			duration += t.Span;
		}

		internal override void Startup() { }

		// Tweens before the current time are set to their end, in order, then the current one.
		internal override void Apply(float t, bool back) {
			float time = (back ? 1 - t : t) * duration, offset = 0;
			foreach (Tweener item in items) {
				if (offset > 0 && time < offset) break;
				if (!item.destroyed && !item.TargetGone) {
					if (!item.started) item.Begin();
					item.ApplyTime(System.Math.Min(time - offset, item.Span));
				}
				offset += item.Span;
			}
		}
	}
}

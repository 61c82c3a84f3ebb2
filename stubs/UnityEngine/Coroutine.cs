// Stand-in for Unity's coroutines and yield instructions (engine absent here): run by Engine's frames.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		/// <summary>
		/// Only 0 or 1 here; Unity reports progress in between while the operation runs.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		internal static AsyncOperation Done() { return new AsyncOperation { isDone = true }; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_owner;
		internal readonly string m_name;              // set when started by name
		internal readonly IEnumerator m_root;
		internal readonly List<IEnumerator> m_stack = new List<IEnumerator>();   // nested IEnumerators run inside
		internal bool m_done;
		readonly List<Coroutine> m_waiters = new List<Coroutine>();
		int m_kind, m_frame, m_fixed;                // what it waits for, and from when
		double m_until;
		Func<bool> m_cond;
		const int NextFrame = 0, Seconds = 1, EndOfFrame = 2, Fixed = 3, Until = 4, Child = 5;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			m_owner = owner; m_root = routine; m_name = name;
			m_stack.Add(routine);
		}

		internal bool OwnerRunning { get { return !Object.IsNull(m_owner) && m_owner.m_gameObject.activeInHierarchy; } }

		internal void Stop() { m_done = true; }

		internal bool Ready(int phase)
		{
			switch (m_kind)
			{
				case NextFrame: return phase == Engine.PhaseNormal && Time.s_frame > m_frame;
				case Seconds: return phase == Engine.PhaseNormal && Time.s_frame > m_frame && Time.s_time >= m_until - 1e-6;
				case EndOfFrame: return phase == Engine.PhaseEndOfFrame && Time.s_frame >= m_frame;
				case Fixed: return phase == Engine.PhaseFixed && Time.s_fixedCount >= m_fixed;
				case Until: return phase == Engine.PhaseNormal && Time.s_frame > m_frame && m_cond();
				default: return false;   // Child: resumed by the child when it ends
			}
		}

		// Runs until the next yield that waits; nested IEnumerators run in place.
		internal void Advance()
		{
			while (!m_done)
			{
				IEnumerator top = m_stack[m_stack.Count - 1];
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Engine.Report(e); Finish(); return; }
				if (m_done) return;
				if (!more)
				{
					m_stack.RemoveAt(m_stack.Count - 1);
					if (m_stack.Count == 0) { Finish(); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator inner) { m_stack.Add(inner); continue; }
				if (y is Coroutine child && child.m_done) continue;
				Wait(y);
				return;
			}
		}

		void Wait(object y)
		{
			m_frame = Time.s_frame;
			m_kind = NextFrame;
			if (y is WaitForSeconds ws) { m_kind = Seconds; m_until = Time.s_time + ws.m_seconds; }
			else if (y is WaitForEndOfFrame) { m_kind = EndOfFrame; if (Engine.s_phase == Engine.PhaseEndOfFrame) m_frame++; }
			else if (y is WaitForFixedUpdate) { m_kind = Fixed; m_fixed = Time.s_fixedCount + 1; }
			else if (y is AsyncOperation op) { m_kind = Until; m_cond = () => op.isDone; }
			else if (y is WWW www) { m_kind = Until; m_cond = () => www.isDone; }
			else if (y is Coroutine child) { m_kind = Child; child.m_waiters.Add(this); }
		}

		void Finish()
		{
			m_done = true;
			foreach (Coroutine w in m_waiters)
				if (!w.m_done && w.OwnerRunning) w.Advance();
		}
	}
}

// Stand-in for Unity's MonoBehaviour (engine absent here): coroutines, Invoke, print; its messages come from Engine.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			if (!Engine.CanRunCoroutine(this)) return null;
			var m = Messages.Find(GetType(), methodName, value != null);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Engine.StartCoroutine(this, Messages.Call(this, m, value) as IEnumerator, methodName);
		}

		// By name, only those started by name, as in Unity.
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in Engine.s_coroutines.ToArray())
				if (c.m_owner == this && c.m_name == methodName) c.Stop();
		}
		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in Engine.s_coroutines.ToArray())
				if (c.m_owner == this && c.m_root == routine) c.Stop();
		}
		public void StopCoroutine(Coroutine routine) { if (routine != null && routine.m_owner == this) routine.Stop(); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this); }

		// Timers in game time; the method runs only while the object is active.
		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }

		public static void print(object message) { Debug.Log(message); }
	}
}

// Stand-in for UnityEngine.Object (engine absent here): name, id, Destroy, Instantiate, Find; a destroyed object equals null.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int s_nextId;
		internal int m_id = ++s_nextId;
		internal bool m_destroyed, m_destroying;
		string m_name = "";

		public virtual string name { get { return m_name; } set { m_name = value; } }

		internal static bool IsNull(Object o) { return o is null || o.m_destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		/// <summary>
		/// Plain reference identity. In Unity, Equals compares the way == does, so a destroyed
		/// object there Equals null; here it does not.
		/// </summary>
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return m_id; }
		public override string ToString() { return m_destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

		// At the end of this frame, or after t seconds of game time.
		public static void Destroy(Object obj, float t = 0f) { if (!IsNull(obj)) Engine.QueueDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component c ? c.gameObject : null);
			if (!IsNull(go)) go.transform.root.gameObject.m_keep = true;
		}

		public static Object Instantiate(Object original) { return Cloner.Instantiate(original, false, default, default); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Instantiate(original, true, position, rotation); }

		internal Object CloneShallow()
		{
			Object o = (Object)MemberwiseClone();
			o.m_id = ++s_nextId;
			return o;
		}

		// Active objects only, as Unity.
		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Engine.s_objects)
			{
				if (go.m_destroyed || !go.activeInHierarchy) continue;
				if (type == typeof(GameObject) || type == typeof(Object)) return go;
				foreach (Component c in go.m_components)
					if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.s_objects)
			{
				if (go.m_destroyed || !go.activeInHierarchy) continue;
				if (type == typeof(GameObject)) { found.Add(go); continue; }
				foreach (Component c in go.m_components)
					if (!c.m_destroyed && type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o); }
	}
}

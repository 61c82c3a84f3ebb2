// Part of the engine stand-in (Unity's messaging is absent here): finds message methods by name on any access level and calls them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		static readonly Dictionary<(Type, string, bool), MethodInfo> s_cache = new Dictionary<(Type, string, bool), MethodInfo>();
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// The method of that name with one parameter (withArg) or none, else the other; the most derived first.
		internal static MethodInfo Find(Type type, string name, bool withArg)
		{
			var key = (type, name, withArg);
			if (s_cache.TryGetValue(key, out MethodInfo found)) return found;
			found = Search(type, name, withArg ? 1 : 0) ?? Search(type, name, withArg ? 0 : 1);
			s_cache[key] = found;
			return found;
		}

		static MethodInfo Search(Type type, string name, int argc)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Flags))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == argc) return m;
			return null;
		}

		// Exceptions are logged and kept in Engine.Exceptions, as Unity logs them and goes on.
		internal static object Call(object target, MethodInfo m, object arg)
		{
			object[] args = null;
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				if (arg == null) arg = pt.IsValueType ? Activator.CreateInstance(pt) : null;
				else if (!pt.IsInstanceOfType(arg))
				{
					try { arg = Convert.ChangeType(arg, pt, CultureInfo.InvariantCulture); }
					catch (Exception) { Debug.LogError("Failed to call " + m.Name + ": wrong parameter type " + arg.GetType().Name); return null; }
				}
				args = new[] { arg };
			}
			try { return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
			catch (Exception e) { Engine.Report(e); return null; }
		}

		internal static void CallOwn(Component c, string message)
		{
			MethodInfo m = Find(c.GetType(), message, false);
			if (m != null && m.GetParameters().Length == 0) Call(c, m, null);
		}

		internal static void Deliver(IEnumerable<GameObject> objects, string name, object value, SendMessageOptions options)
		{
			int received = 0;
			foreach (GameObject go in objects)
			{
				if (go.m_destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.m_components.ToArray())
				{
					if (!(c is MonoBehaviour) || c.m_destroyed) continue;
					MethodInfo m = Find(c.GetType(), name, value != null);
					if (m == null) continue;
					received++;
					Call(c, m, value);
				}
			}
			if (received == 0 && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}
	}
}

// Part of the engine stand-in (Unity's serializer is absent here): a new script's serialized fields
// hold what the inspector gives them, empty strings, arrays and lists and new [Serializable] objects, never null.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	internal static class Serialized
	{
		internal static void FillDefaults(object target, int depth)
		{
			if (depth > 5) return;
			for (Type t = target.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))) continue;
					if (f.GetValue(target) == null)
					{
						object value = Empty(f.FieldType);
						if (value == null) continue;
						f.SetValue(target, value);
						if (!(value is string) && !(value is IList)) FillDefaults(value, depth + 1);
					}
				}
		}

		static object Empty(Type t)
		{
			if (t == typeof(string)) return "";
			if (t.IsArray && t.GetArrayRank() == 1) return Array.CreateInstance(t.GetElementType(), 0);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>)) return Activator.CreateInstance(t);
			if (t.IsClass && !t.IsAbstract && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
				&& t.GetConstructor(Type.EmptyTypes) != null)
				return Activator.CreateInstance(t);
			return null;
		}
	}
}

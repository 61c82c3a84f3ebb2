// Part of the engine stand-in (Unity's Instantiate is absent here): copies a hierarchy field by field, remapping inner references.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

		internal static Object Instantiate(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				Object copy = original.CloneShallow();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<(Component, Component)>();
			GameObject dst = CopyTree(src, null, map, pairs);
			foreach (var (from, to) in pairs) CopyFields(from, to, map, true);
			dst.name = src.name + "(Clone)";
			dst.m_transform.m_localPosition = placed ? position : src.m_transform.position;
			dst.m_transform.m_localRotation = placed ? rotation : src.m_transform.rotation;
			if (dst.activeInHierarchy) Engine.Activate(dst);
			return original is GameObject ? dst : (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
		{
			GameObject g = new GameObject(src.name) { layer = src.layer, tag = src.tag };
			g.m_activeSelf = src.m_activeSelf;
			Transform st = src.m_transform, t = g.m_transform;
			map[src] = g; map[st] = t;
			t.m_localPosition = st.m_localPosition; t.m_localRotation = st.m_localRotation; t.m_localScale = st.m_localScale;
			if (parent != null) { t.m_parent = parent; parent.m_children.Add(t); }
			foreach (Component c in src.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				Component n = Engine.Create(c.GetType(), g);
				if (c is Behaviour b) ((Behaviour)n).m_enabled = b.m_enabled;
				g.m_components.Add(n);
				map[c] = n;
				pairs.Add((c, n));
			}
			foreach (Transform ch in st.m_children) CopyTree(ch.m_gameObject, t, map, pairs);
			return g;
		}

		// Instance fields below the engine's base classes, public and private, except [NonSerialized] ones.
		static FieldInfo[] Fields(Type type, bool component)
		{
			if (s_fields.TryGetValue(type, out FieldInfo[] f)) return f;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				if (component && (t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component))) break;
				foreach (FieldInfo fi in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!fi.IsNotSerialized) list.Add(fi);
			}
			return s_fields[type] = list.ToArray();
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map, bool component)
		{
			foreach (FieldInfo f in Fields(from.GetType(), component))
				if (Convert(f.GetValue(from), map, out object v)) f.SetValue(to, v);
		}

		// Engine objects are remapped; arrays, lists, dictionaries, [Serializable] classes and the engine's own data
		// classes are copied deeply; other references (delegates, helpers) keep the copy's own value, as Unity does
		// not serialize them (inside a collection they stay shared).
		static bool Convert(object v, Dictionary<object, object> map, out object result)
		{
			result = v;
			if (v == null || v is string || v.GetType().IsValueType) return true;
			// A reference met a second time maps to the copy already made, so objects shared
			// between fields stay shared in the clone. Unity's serializer, without
			// [SerializeReference], gives each field its own copy of a plain class.
			if (map.TryGetValue(v, out object done)) { result = done; return true; }
			if (v is Object) return true;
			Type t = v.GetType();
			if (v is Array a && a.Rank == 1)
			{
				Array na = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = result = na;
				for (int i = 0; i < a.Length; i++) na.SetValue(Convert(a.GetValue(i), map, out object e) ? e : a.GetValue(i), i);
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList nl = (IList)Activator.CreateInstance(t);
				map[v] = result = nl;
				foreach (object e in (IList)v) nl.Add(Convert(e, map, out object ce) ? ce : e);
				return true;
			}
			// Dictionaries are deep-copied here, but Unity does not serialize dictionary fields,
			// so on Unity a clone's dictionary field keeps the value its own constructor gave it.
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
			{
				IDictionary nd = (IDictionary)Activator.CreateInstance(t);
				map[v] = result = nd;
				foreach (DictionaryEntry e in (IDictionary)v)
					nd[Convert(e.Key, map, out object k) ? k : e.Key] = Convert(e.Value, map, out object cv) ? cv : e.Value;
				return true;
			}
			if ((t.IsSerializable && t.Assembly != typeof(object).Assembly || t.Namespace == "UnityEngine" && !(v is YieldInstruction || v is WWW)) && !typeof(Delegate).IsAssignableFrom(t))
			{
				object n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
				map[v] = result = n;
				CopyFields(v, n, map, false);
				return true;
			}
			result = null;
			return false;
		}
	}
}

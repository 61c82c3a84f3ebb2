// Stand-in for Unity's GameObject (engine absent here): components, active state, tag, messages, Find.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal readonly Transform m_transform;
		internal bool m_activeSelf = true, m_isAsset, m_keep;
		string m_tag = "Untagged";
		/// <summary>
		/// Any int is kept here, whereas Unity accepts only layers 0 to 31 and reports an error for
		/// any other value.
		/// </summary>
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			m_transform = (Transform)Engine.Create(typeof(Transform), this);
			m_components.Add(m_transform);
			Engine.s_objects.Add(this);
		}
		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is stored and compared as given here, unlike Unity, which reports an error
		/// when a tag is set to, or compared with, a name that is not defined in its tag list.
		/// </summary>
		public string tag { get { return m_tag; } set { m_tag = value; } }
		public bool CompareTag(string tag) { return m_tag == tag; }

		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy
		{
			get { return m_activeSelf && (m_transform.m_parent == null || m_transform.m_parent.m_gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value || m_destroyed) return;
			bool before = activeInHierarchy;
			m_activeSelf = value;
			Engine.ActiveChanged(this, before);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				foreach (Type t in a.GetTypes())
					if (t.Name == className && typeof(Component).IsAssignableFrom(t)) return AddComponent(t);
			Debug.LogError("AddComponent: script '" + className + "' not found");
			return null;
		}
		public Component AddComponent(Type type)
		{
			if (type == null || type.IsAbstract || !typeof(Component).IsAssignableFrom(type) || type == typeof(Transform))
			{
				Debug.LogError("AddComponent: cannot add " + type);
				return null;
			}
			foreach (object a in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				RequireComponent r = (RequireComponent)a;
				foreach (Type need in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (need != null && GetComponent(need) == null) AddComponent(need);
			}
			Component c = Engine.Create(type, this);
			m_components.Add(c);
			if (!m_isAsset && activeInHierarchy) Engine.BecameActive(c);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component[] GetComponents(Type type)
		{
			List<Component> l = new List<Component>();
			foreach (Component c in m_components)
				if (!c.m_destroyed && type.IsInstanceOfType(c)) l.Add(c);
			return l.ToArray();
		}
		public T[] GetComponents<T>() { return Array.ConvertAll(GetComponents(typeof(T)), c => (T)(object)c); }

		// This object and its descendants, depth first; inactive ones only when asked.
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			List<Component> l = new List<Component>();
			Collect(this, type, includeInactive, l, false);
			return l.ToArray();
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)(object)c);
		}
		public Component GetComponentInChildren(Type type, bool includeInactive = false)
		{
			List<Component> l = new List<Component>();
			Collect(this, type, includeInactive, l, true);
			return l.Count > 0 ? l[0] : null;
		}
		public T GetComponentInChildren<T>(bool includeInactive = false) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }

		static bool Collect(GameObject go, Type type, bool inactive, List<Component> l, bool firstOnly)
		{
			if (!inactive && !go.activeInHierarchy) return false;
			foreach (Component c in go.m_components)
				if (!c.m_destroyed && type.IsInstanceOfType(c)) { l.Add(c); if (firstOnly) return true; }
			foreach (Transform ch in go.m_transform.m_children)
				if (Collect(ch.m_gameObject, type, inactive, l, firstOnly)) return true;
			return false;
		}

		/// <summary>
		/// Inactive objects on the way up are searched too here, unlike Unity's
		/// GetComponentInParent, which by default returns only components on active objects.
		/// </summary>
		public Component GetComponentInParent(Type type)
		{
			for (Transform t = m_transform; t != null; t = t.m_parent)
			{
				Component c = t.m_gameObject.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}
		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

		// Engine-side shortcuts of the old API.
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		/// <summary>
		/// The body is empty here, so the object is never posed, whereas Unity samples the clip at
		/// that time and applies it to the object and its children.
		/// </summary>
		public void SampleAnimation(AnimationClip clip, float time) { }

		// Messages reach every MonoBehaviour of active objects, disabled ones too, as in Unity.
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Messages.Deliver(new[] { this }, methodName, value, options);
		}
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			List<GameObject> all = new List<GameObject>();
			Engine.CollectTree(this, all);
			Messages.Deliver(all, methodName, parameter, options);
		}
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			List<GameObject> all = new List<GameObject>();
			for (Transform t = m_transform; t != null; t = t.m_parent) all.Add(t.m_gameObject);
			Messages.Deliver(all, methodName, value, options);
		}
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }

		// An active object by name, or by path "A/B" ("/A/B" from a root).
		public static GameObject Find(string name)
		{
			string[] parts = name.TrimStart('/').Split('/');
			foreach (GameObject go in Engine.s_objects)
			{
				if (go.m_destroyed || !go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
				Transform t = go.m_transform;
				int i = parts.Length - 2;
				for (; i >= 0 && t.m_parent != null && t.m_parent.m_gameObject.name == parts[i]; i--) t = t.m_parent;
				if (i < 0 && (!name.StartsWith("/") || t.m_parent == null)) return go;
			}
			return null;
		}
	}
}

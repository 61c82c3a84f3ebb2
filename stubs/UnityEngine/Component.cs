// Stand-in for Unity's Component and Behaviour (engine absent here): the part of a GameObject, with enabled state.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_gameObject;
		internal bool m_awoken, m_enableSent, m_started, m_startQueued;

		/// <summary>
		/// Outside Engine.Create this takes whatever owner is being built, normally none, and logs
		/// nothing, while Unity warns when a MonoBehaviour is made with new.
		/// </summary>
		public Component() { m_gameObject = Engine.s_owner; }

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject?.m_transform; } }
		public override string name { get { return m_gameObject?.name; } set { if (m_gameObject != null) m_gameObject.name = value; } }
		public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }
		public bool CompareTag(string tag) { return m_gameObject.CompareTag(tag); }

		internal bool ActiveAndEnabled
		{
			get { return m_gameObject != null && m_gameObject.activeInHierarchy && !(this is Behaviour b && !b.m_enabled); }
		}

		public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
		public Component[] GetComponents(Type type) { return m_gameObject.GetComponents(type); }
		public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
		public Component GetComponentInChildren(Type type, bool includeInactive = false) { return m_gameObject.GetComponentInChildren(type, includeInactive); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return m_gameObject.GetComponentInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return m_gameObject.GetComponentsInChildren(type, includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
		public Component GetComponentInParent(Type type) { return m_gameObject.GetComponentInParent(type); }
		public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(); }

		public Camera camera { get { return GetComponent<Camera>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_gameObject.SendMessage(methodName, value, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_gameObject.SendMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_gameObject.BroadcastMessage(methodName, parameter, options); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { m_gameObject.BroadcastMessage(methodName, options); }
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_gameObject.SendMessageUpwards(methodName, value, options); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { m_gameObject.SendMessageUpwards(methodName, options); }
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		// OnEnable/OnDisable follow when the object is active, as in Unity.
		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				Engine.EnabledChanged(this);
			}
		}
	}
}

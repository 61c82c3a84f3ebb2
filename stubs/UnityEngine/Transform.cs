// Stand-in for Unity's Transform (engine absent here): the hierarchy and its local/world position, rotation, scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		internal Vector3 m_localPosition;
		internal Quaternion m_localRotation = Quaternion.identity;
		internal Vector3 m_localScale = Vector3.one;

		protected Transform() { }

		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
		public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
		public Vector3 localEulerAngles { get { return m_localRotation.eulerAngles; } set { m_localRotation = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
			set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		/// <summary>
		/// Multiplies the local scales up the chain and ignores rotation. Unity reads it from the
		/// world matrix, so the two differ when a rotated parent scales its axes unevenly.
		/// </summary>
		public Vector3 lossyScale { get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); } }

		// Setting it turns the transform to look that way with world up kept up (Quaternion.LookRotation).
		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set
			{
				if (value.sqrMagnitude < 1e-12f) return;
				double h = System.Math.Sqrt(value.x * value.x + value.z * value.z), deg = 180.0 / System.Math.PI;
				rotation = Quaternion.Euler((float)(-System.Math.Atan2(value.y, h) * deg), (float)(System.Math.Atan2(value.x, value.z) * deg), 0f);
			}
		}
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		/// <summary>
		/// Built from world position, rotation and lossy scale, so it holds no skew. Unity's is the
		/// product of the hierarchy's local matrices.
		/// </summary>
		public Matrix4x4 localToWorldMatrix { get { return Matrix4x4.TRS(position, rotation, lossyScale); } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, p);
			return m_parent == null ? v : m_parent.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(m_localRotation) * ((m_parent == null ? p : m_parent.InverseTransformPoint(p)) - m_localPosition);
			return new Vector3(Div(v.x, m_localScale.x), Div(v.y, m_localScale.y), Div(v.z, m_localScale.z));
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		public void Translate(Vector3 translation, Space relativeTo = Space.Self)
		{
			position += relativeTo == Space.World ? translation : TransformDirection(translation);
		}
		public void Translate(float x, float y, float z, Space relativeTo = Space.Self) { Translate(new Vector3(x, y, z), relativeTo); }

		public void Rotate(Vector3 eulerAngles, Space relativeTo = Space.Self)
		{
			Quaternion q = Quaternion.Euler(eulerAngles);
			if (relativeTo == Space.Self) m_localRotation = m_localRotation * q;
			else rotation = q * rotation;
		}
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public Transform parent { get { return m_parent; } set { SetParent(value, true); } }

		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			if (p == m_parent) return;
			if (p != null && p.IsChildOf(this)) { Debug.LogError("SetParent: a transform cannot become a child of itself or its children"); return; }
			GameObject go = m_gameObject;
			bool wasActive = go.activeInHierarchy;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if (m_parent != null) m_parent.m_children.Remove(this);
			m_parent = p;
			if (p != null) p.m_children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				m_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			Engine.ActiveChanged(go, wasActive);
		}

		public Transform root { get { Transform t = this; while (t.m_parent != null) t = t.m_parent; return t; } }
		public int childCount { get { return m_children.Count; } }
		public Transform GetChild(int index) { return m_children[index]; }
		public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.m_parent) if (t == p) return true; return false; }

		// A child by name or by path "a/b", inactive ones included.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.m_children) if (c.m_gameObject.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }

		/// <summary>
		/// Walks a copy of the child list, so reparenting children inside a foreach skips none.
		/// Unity's enumerator reads the live list by index.
		/// </summary>
		public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }
	}
}

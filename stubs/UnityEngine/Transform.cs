// Stand-in for the Unity engine: Transform, the place of a GameObject in the hierarchy and in space.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		Vector3 m_localPosition = Vector3.zero;
		Quaternion m_localRotation = Quaternion.identity;
		Vector3 m_localScale = Vector3.one;

		internal Transform()
		{
		}

		/// <summary>Setting the parent keeps the world position, rotation and scale.</summary>
		public Transform parent
		{
			get { return m_parent; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if ((object)parent == (object)m_parent)
				return;
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			List<GameObject> wasActive = EngineLoop.ActiveNodes(m_gameObject);
			if ((object)m_parent != null)
				m_parent.m_children.Remove(this);
			m_parent = parent;
			if ((object)parent != null)
				parent.m_children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = (object)parent != null ? parent.lossyScale : Vector3.one;
				m_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			EngineLoop.HierarchyActiveChanged(m_gameObject, wasActive);
		}

		static float Div(float a, float b)
		{
			return b == 0f ? a : a / b;
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while ((object)t.m_parent != null)
					t = t.m_parent;
				return t;
			}
		}

		public int childCount
		{
			get { return m_children.Count; }
		}

		public Transform GetChild(int index)
		{
			// An index out of range throws the list's ArgumentOutOfRangeException here, while
			// Unity throws a UnityException saying the child is out of bounds.
			return m_children[index];
		}

		/// <summary>A child by name, or a descendant by path "a/b/c".</summary>
		public Transform Find(string name)
		{
			Transform t = this;
			if (name.Length == 0)
				return t;
			foreach (string part in name.Split('/'))
			{
				Transform found = null;
				foreach (Transform child in t.m_children)
				{
					if (child.name == part)
					{
						found = child;
						break;
					}
				}
				if ((object)found == null)
					return null;
				t = found;
			}
			return t;
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}

		public void DetachChildren()
		{
			foreach (Transform child in m_children.ToArray())
				child.SetParent(null, true);
		}

		public IEnumerator GetEnumerator()
		{
			return m_children.ToArray().GetEnumerator();
		}

		public Vector3 localPosition
		{
			get { return m_localPosition; }
			set { m_localPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return m_localRotation; }
			set { m_localRotation = value; }
		}

		public Vector3 localScale
		{
			get { return m_localScale; }
			set { m_localScale = value; }
		}

		public Vector3 position
		{
			get { return (object)m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
			set { m_localPosition = (object)m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return (object)m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { m_localRotation = (object)m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		/// <summary>The object's blue (z) axis in the world.</summary>
		public Vector3 forward
		{
			// This property is read-only here. Unity's Transform.forward can also be set, which
			// turns the object to face the given direction.
			get { return rotation * Vector3.forward; }
		}

		public Vector3 lossyScale
		{
			// This multiplies the scales axis by axis and ignores rotation. Unity's lossyScale
			// does account for rotation: for a child turned 90 degrees about z under a parent
			// scaled (2, 1, 1), Unity gives (1, 2, 1) and this stub gives (2, 1, 1).
			get { return (object)m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
		}

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 m = new Matrix4x4();
				m.m_position = TransformPoint(Vector3.zero);
				m.m_x = TransformPoint(new Vector3(1f, 0f, 0f)) - m.m_position;
				m.m_y = TransformPoint(Vector3.up) - m.m_position;
				m.m_z = TransformPoint(Vector3.forward) - m.m_position;
				return m;
			}
		}

		/// <summary>A point from this transform's local space to world space.</summary>
		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, point);
			return (object)m_parent == null ? p : m_parent.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = (object)m_parent == null ? point : m_parent.InverseTransformPoint(point);
			p = Quaternion.Inverse(m_localRotation) * (p - m_localPosition);
			return new Vector3(Div(p.x, m_localScale.x), Div(p.y, m_localScale.y), Div(p.z, m_localScale.z));
		}
	}
}

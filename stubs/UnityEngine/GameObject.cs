// Stand-in for the Unity engine: GameObject, a node of the scene with a Transform and components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_keepOnLoad;
		internal readonly bool m_isAsset;
		readonly Transform m_transform;

		/// <summary>
		/// Any int is kept here, unlike Unity, which only accepts layers 0 to 31.
		/// </summary>
		public int layer;
		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			m_isAsset = EngineLoop.s_assetMode > 0;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			EngineLoop.Register(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components)
				AddComponent(t);
		}

		/// <summary>Live: in the scene (not a loaded asset) and not destroyed.</summary>
		internal bool IsLive
		{
			get { return !m_isAsset && !m_destroyed; }
		}

		public Transform transform
		{
			get { return m_transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return m_activeSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_transform; (object)t != null; t = t.m_parent)
					if (!t.m_gameObject.m_activeSelf)
						return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			EngineLoop.SetActive(this, value);
		}

		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.m_gameObject = this;
			m_components.Add(c);
			EngineLoop.ComponentAdded(c);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in m_components)
				if (c is T)
					list.Add((T)(object)c);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>(false);
		}

		/// <summary>Depth first, this object included; inactive objects only when asked.</summary>
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			CollectInChildren(m_transform, includeInactive, list);
			return list.ToArray();
		}

		static void CollectInChildren<T>(Transform t, bool includeInactive, List<T> list)
		{
			GameObject go = t.m_gameObject;
			if (!includeInactive && !go.activeInHierarchy)
				return;
			foreach (Component c in go.m_components)
				if (c is T)
					list.Add((T)(object)c);
			foreach (Transform child in t.m_children)
				CollectInChildren(child, includeInactive, list);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = m_transform; (object)t != null; t = t.m_parent)
			{
				if (!t.m_gameObject.activeInHierarchy)
					continue;
				foreach (Component c in t.m_gameObject.m_components)
					if (c is T)
						return (T)(object)c;
			}
			return default(T);
		}

		/// <summary>An active live object by name, or by path "a/b/c" from a root ("/a/b" too).</summary>
		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split('/');
				foreach (GameObject go in EngineLoop.LiveObjects())
				{
					if ((object)go.m_transform.m_parent != null || go.name != parts[0])
						continue;
					Transform t = go.m_transform.Find(string.Join("/", parts, 1, parts.Length - 1));
					if ((object)t != null && t.m_gameObject.activeInHierarchy)
						return t.m_gameObject;
				}
				return null;
			}
			foreach (GameObject go in EngineLoop.LiveObjects())
				if (go.name == name && go.activeInHierarchy)
					return go;
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			// A tag that is not defined gives null in this stub, unlike Unity, which throws
			// UnityException.
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that is not defined gives an empty array in this stub, unlike Unity, which
			// throws UnityException.
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in EngineLoop.LiveObjects())
				if (go.tag == tag && go.activeInHierarchy)
					list.Add(go);
			return list.ToArray();
		}
	}
}

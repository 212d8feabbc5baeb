// Stand-in for the Unity engine: Object, the base of every engine object (name, life, copies, look-ups).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int s_nextId;

		internal int m_instanceId = NextId();
		internal bool m_destroyed;
		string m_name = "";

		public HideFlags hideFlags;

		/// <summary>A component's name is its GameObject's name.</summary>
		public string name
		{
			get
			{
				Component c = this as Component;
				if (c != null && (object)c.m_gameObject != null)
					return c.m_gameObject.name;
				return m_name;
			}
			set
			{
				Component c = this as Component;
				if (c != null && (object)c.m_gameObject != null)
					c.m_gameObject.name = value;
				else
					m_name = value;
			}
		}

		internal static int NextId()
		{
			return ++s_nextId;
		}

		public int GetInstanceID()
		{
			return m_instanceId;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if (o == null && other != null)
				return false;
			return this == o;
		}

		public override int GetHashCode()
		{
			return m_instanceId;
		}

		/// <summary>Unity's rule: a destroyed object compares equal to null.</summary>
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.m_destroyed;
			bool bNull = (object)b == null || b.m_destroyed;
			// Two distinct destroyed objects compare equal here, because both count as null. Unity
			// compares two non-null references by instance ID, so there they are unequal.
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return (object)o != null && !o.m_destroyed;
		}

		/// <summary>Destroys at the end of the frame (or after t seconds).</summary>
		public static void Destroy(Object obj, float t)
		{
			if ((object)obj == null || obj.m_destroyed)
				return;
			EngineLoop.ScheduleDestroy(obj, Time.time + t);
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void DestroyImmediate(Object obj)
		{
			EngineLoop.DestroyNow(obj);
		}

		/// <summary>Keeps a root object (with its children) through scene loads.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if ((object)go == null && target is Component)
				go = ((Component)target).m_gameObject;
			if ((object)go == null)
				return;
			if ((object)go.transform.m_parent != null)
				Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
			else
				go.m_keepOnLoad = true;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Instantiate(original, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Instantiate(original, null, null);
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in EngineLoop.FindObjects(type))
				return o;
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in EngineLoop.FindObjects(typeof(T)))
				list.Add((T)o);
			return list.ToArray();
		}
	}
}

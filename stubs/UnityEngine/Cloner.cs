// Stand-in for the Unity engine: the copy behind Object.Instantiate. It copies a GameObject tree
// with its components and their serialized fields (public or [SerializeField], not [NonSerialized]),
// and re-points references to objects inside the copied tree to their copies. Internal.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		const int MaxDepth = 7;

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if ((object)original == null || original.m_destroyed)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject;
			if ((object)source == null && original is Component)
				source = ((Component)original).m_gameObject;
			if ((object)source == null)
				return CloneAsset(original);

			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> sources = new List<Component>();
			int assetMode = EngineLoop.s_assetMode;
			EngineLoop.s_assetMode = 0;
			EngineLoop.s_suspend++;
			GameObject copy;
			try
			{
				copy = CopyTree(source.transform, map, sources);
				foreach (Component c in sources)
					CopyFields(c, map[c], c.GetType(), map);
				copy.name = source.name + "(Clone)";
				Transform t = copy.transform;
				if (position.HasValue)
					t.position = position.Value;
				if (rotation.HasValue)
					t.rotation = rotation.Value;
			}
			finally
			{
				EngineLoop.s_suspend--;
				EngineLoop.s_assetMode = assetMode;
			}
			EngineLoop.WakeTree(copy);
			return map[original];
		}

		static Object CloneAsset(Object original)
		{
			Object copy = (Object)RuntimeHelpers.GetUninitializedObject(original.GetType());
			foreach (FieldInfo f in DeclaredFields(original.GetType(), false))
				f.SetValue(copy, f.GetValue(original));
			copy.m_instanceId = Object.NextId();
			copy.name = original.name + "(Clone)";
			return copy;
		}

		static GameObject CopyTree(Transform source, Dictionary<Object, Object> map, List<Component> sources)
		{
			GameObject from = source.m_gameObject;
			GameObject to = new GameObject(from.name);
			to.m_activeSelf = from.m_activeSelf;
			to.layer = from.layer;
			to.tag = from.tag;
			to.hideFlags = from.hideFlags;
			map[from] = to;
			map[source] = to.transform;
			to.transform.localPosition = source.localPosition;
			to.transform.localRotation = source.localRotation;
			to.transform.localScale = source.localScale;
			foreach (Component c in from.m_components)
			{
				if (c is Transform || c.m_destroyed)
					continue;
				Component d = (Component)Activator.CreateInstance(c.GetType(), true);
				d.m_gameObject = to;
				to.m_components.Add(d);
				Behaviour b = c as Behaviour;
				if (b != null)
					((Behaviour)d).m_enabled = b.m_enabled;
				map[c] = d;
				sources.Add(c);
			}
			foreach (Transform child in source.m_children)
				CopyTree(child, map, sources).transform.SetParent(to.transform, false);
			return to;
		}

		/// <summary>Copies Unity's serialized fields of every class from the script's own type down to the engine's bases.</summary>
		static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in DeclaredFields(type, true))
			{
				if (!IsSerialized(f))
					continue;
				object value;
				if (CopyValue(f.GetValue(from), f.FieldType, map, 0, out value))
					f.SetValue(to, value);
			}
		}

		/// <summary>
		/// The instance fields (any access level) that each class declares, from the type down to
		/// object, or with scriptOnly not into the engine's bases (MonoBehaviour, Behaviour,
		/// Component, Object).
		/// </summary>
		internal static IEnumerable<FieldInfo> DeclaredFields(Type type, bool scriptOnly)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				if (scriptOnly && (t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object)))
					yield break;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
			}
		}

		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
				return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		/// <summary>False where Unity would not serialize the value (it keeps what the constructor made).</summary>
		static bool CopyValue(object value, Type type, Dictionary<Object, Object> map, int depth, out object copy)
		{
			copy = value;
			if (depth > MaxDepth || typeof(Delegate).IsAssignableFrom(type) || type.IsInterface || type.IsPointer)
				return false;
			if (value == null)
				return type.IsArray || typeof(Object).IsAssignableFrom(type) || type == typeof(string);
			if (value is Object)
			{
				Object mapped;
				if (map.TryGetValue((Object)value, out mapped))
					copy = mapped;
				return true;
			}
			if (type.IsPrimitive || type.IsEnum || value is string)
				return true;
			// A serializable struct of the project's (a menu entry with its button) has its references mapped as a class's.
			if (type.IsValueType && (value.GetType().Assembly == typeof(object).Assembly || !value.GetType().IsDefined(typeof(SerializableAttribute), false)))
				return true;
			if (type.IsArray)
			{
				Array source = (Array)value;
				Type element = type.GetElementType();
				Array array = Array.CreateInstance(element, source.Length);
				for (int i = 0; i < source.Length; i++)
				{
					object item;
					if (!CopyValue(source.GetValue(i), element, map, depth + 1, out item))
						return false;
					array.SetValue(item, i);
				}
				copy = array;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type element = type.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object o in (IList)value)
				{
					object item;
					if (!CopyValue(o, element, map, depth + 1, out item))
						return false;
					list.Add(item);
				}
				copy = list;
				return true;
			}
			// A serializable class or struct: its fields are copied the same way.
			if (value.GetType().IsDefined(typeof(SerializableAttribute), false))
			{
				object o = Activator.CreateInstance(value.GetType(), true);
				foreach (FieldInfo f in DeclaredFields(value.GetType(), false))
				{
					object item;
					if (IsSerialized(f) && CopyValue(f.GetValue(value), f.FieldType, map, depth + 1, out item))
						f.SetValue(o, item);
				}
				copy = o;
				return true;
			}
			return false;
		}
	}
}

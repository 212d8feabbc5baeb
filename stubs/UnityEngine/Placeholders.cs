// Stand-in for the Unity engine: the blank assets that Resources and AssetBundle give (there is no
// art). Internal. A prefab is a GameObject named after the asset, carrying the project's
// MonoBehaviour of that name where there is one; its serialized fields get what Unity's loading
// would give them: a child object (with the component, filled the same way, three levels deep)
// for a GameObject or component field, a prefab of its own for a field that names a prefab or
// holds a dialog, new serializable objects, empty arrays, lists and strings. A TextAsset holds the file ./UnityData/Resources/<asset path>
// (any extension when the path has none) where there is one, else nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	internal static class Placeholders
	{
		const int ObjectDepth = 3;
		static Dictionary<string, Type> s_behaviours = new Dictionary<string, Type>();
		/// <summary>What a host adds to a prefab of that name (StandInHost.RegisterPrefab).</summary>
		internal static readonly Dictionary<string, Action<GameObject>> s_fillers = new Dictionary<string, Action<GameObject>>();
		static int s_assemblyCount;

		internal static string SimpleName(string assetPath)
		{
			return Path.GetFileNameWithoutExtension(assetPath.Replace('\\', '/'));
		}

		/// <summary>A placeholder of the asset type that the path's extension names (a prefab without one).</summary>
		internal static Object ForPath(string assetPath)
		{
			string name = SimpleName(assetPath);
			switch (Path.GetExtension(assetPath).ToLowerInvariant())
			{
				case ".png":
				case ".jpg":
				case ".tga":
				case ".psd":
					return Named(new Texture2D(2, 2), name);
				case ".mat":
					return Named(new Material(Shader.Find("Standard")), name);
				case ".controller":
				case ".overridecontroller":
					return Named(new RuntimeAnimatorController(), name);
				case ".anim":
					return Named(new AnimationClip(), name);
				case ".txt":
				case ".bytes":
				case ".csv":
				case ".json":
				case ".xml":
					return Text(assetPath);
				default:
					return Prefab(name);
			}
		}

		/// <summary>A placeholder for Resources.Load of that type.</summary>
		internal static Object ForType(string assetPath, Type type)
		{
			string name = SimpleName(assetPath);
			if (type == typeof(TextAsset))
				return Text(assetPath);
			if (type == typeof(Texture) || type == typeof(Texture2D))
				return Named(new Texture2D(2, 2), name);
			if (type == typeof(GameObject) || type == typeof(Object))
				return Prefab(name);
			if (typeof(Component).IsAssignableFrom(type))
			{
				GameObject prefab = Prefab(name);
				Component c = prefab.GetComponent(type);
				if ((object)c == null && !type.IsAbstract)
					c = AddAsset(prefab, type);
				return c;
			}
			return Named((Object)Activator.CreateInstance(type, true), name);
		}

		static Object Named(Object o, string name)
		{
			o.name = name;
			return o;
		}

		internal static TextAsset Text(string assetPath)
		{
			string path = Path.Combine(Application.s_root, "Resources", assetPath);
			string file = File.Exists(path) ? path : null;
			if (file == null && Path.GetExtension(path).Length == 0 && Directory.Exists(Path.GetDirectoryName(path)))
				foreach (string f in Directory.GetFiles(Path.GetDirectoryName(path), Path.GetFileName(path) + ".*"))
					file = file ?? f;
			TextAsset asset = new TextAsset(file != null ? File.ReadAllBytes(file) : new byte[0]);
			asset.name = SimpleName(assetPath);
			return asset;
		}

		internal static GameObject Prefab(string name)
		{
			EngineLoop.s_assetMode++;
			try
			{
				GameObject prefab = new GameObject(name);
				Type type = BehaviourNamed(name);
				if (type != null)
					AddAsset(prefab, type);
				HostFill(prefab);
				return prefab;
			}
			finally
			{
				EngineLoop.s_assetMode--;
			}
		}

		/// <summary>What the host adds to a prefab of that name (StandInHost.RegisterPrefab).</summary>
		static void HostFill(GameObject prefab)
		{
			Action<GameObject> fill;
			if (s_fillers.TryGetValue(prefab.name, out fill))
				fill(prefab);
		}

		static Component AddAsset(GameObject prefab, Type type, int depth = 0)
		{
			EngineLoop.s_assetMode++;
			try
			{
				Component c = prefab.AddComponent(type);
				FillFields(c, depth);
				return c;
			}
			finally
			{
				EngineLoop.s_assetMode--;
			}
		}

		/// <summary>The project's MonoBehaviour subclass with that simple name, from any loaded assembly.</summary>
		static Type BehaviourNamed(string name)
		{
			Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
			if (assemblies.Length != s_assemblyCount)
			{
				Dictionary<string, Type> byName = new Dictionary<string, Type>();
				foreach (Assembly assembly in assemblies)
				{
					Type[] types;
					try
					{
						types = assembly.GetTypes();
					}
					catch (ReflectionTypeLoadException e)
					{
						types = e.Types;
					}
					foreach (Type t in types)
						if (t != null && !t.IsAbstract && !t.IsGenericTypeDefinition && t.IsSubclassOf(typeof(MonoBehaviour)) && !byName.ContainsKey(t.Name))
							byName[t.Name] = t;
				}
				s_behaviours = byName;
				s_assemblyCount = assemblies.Length;
			}
			Type found;
			s_behaviours.TryGetValue(name, out found);
			return found;
		}

		/// <summary>A field's own component is filled the same way, down to ObjectDepth; below it gets its strings, arrays and lists only.</summary>
		static void FillFields(Component c, int depth)
		{
			foreach (FieldInfo f in Cloner.DeclaredFields(c.GetType(), true))
			{
				if (!Cloner.IsSerialized(f) || !IsUnset(f.GetValue(c)))
					continue;
				object value = Blank(f.FieldType, f.Name, c.transform, depth);
				if (value != null)
					f.SetValue(c, value);
			}
		}

		/// <summary>A field that names a prefab ("...Prefab", "...Pref") or holds a dialog, pop-up or window.</summary>
		static bool IsPrefabField(Type type, string fieldName)
		{
			string name = fieldName.ToLowerInvariant();
			return name.Contains("pref") || type.Name.EndsWith("Dialog") || type.Name.EndsWith("PopUp") || type.Name.EndsWith("Popup") || type.Name.EndsWith("Window");
		}

		static bool IsUnset(object value)
		{
			return value == null || (value is Object && !(Object)value);
		}

		static object Blank(Type type, string fieldName, Transform parent, int depth)
		{
			if (type == typeof(string))
				return "";
			if (type.IsArray)
				return Array.CreateInstance(type.GetElementType(), 0);
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				return Activator.CreateInstance(type);
			if (type.IsClass && type.IsSerializable && !typeof(Object).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
				return Activator.CreateInstance(type);
			if (depth >= ObjectDepth || (type != typeof(GameObject) && (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)))
				return null;
			if (IsPrefabField(type, fieldName))
			{
				// A reference to another prefab: an asset of its own (still in asset mode), not a child.
				GameObject prefab = new GameObject(type == typeof(GameObject) ? fieldName : type.Name);
				if (type == typeof(GameObject) || type == typeof(Transform))
				{
					HostFill(prefab);
					return type == typeof(GameObject) ? (object)prefab : prefab.transform;
				}
				Component asset = AddAsset(prefab, type, depth + 1);
				HostFill(prefab);
				return asset;
			}
			GameObject child = new GameObject(fieldName);
			child.transform.SetParent(parent, false);
			if (type == typeof(GameObject))
				return child;
			if (type == typeof(Transform))
				return child.transform;
			Component component = child.AddComponent(type);
			FillFields(component, depth + 1);
			return component;
		}
	}
}

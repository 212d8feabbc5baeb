// Stand-in for the Unity engine: Shader, a named shader; global shader values are kept by name.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly Dictionary<string, object> s_globals = new Dictionary<string, object>();
		static readonly Dictionary<string, int> s_ids = new Dictionary<string, int>();

		/// <summary>Every name gives a shader: there is no renderer to miss it.</summary>
		public static Shader Find(string name)
		{
			Shader shader = new Shader();
			shader.name = name;
			return shader;
		}

		/// <summary>A number for the property name, the same for the same name.</summary>
		public static int PropertyToID(string name)
		{
			int id;
			if (!s_ids.TryGetValue(name, out id))
				s_ids[name] = id = s_ids.Count + 1;
			return id;
		}

		public static void SetGlobalVector(string name, Vector4 vec)
		{
			s_globals[name] = vec;
		}

		public static void SetGlobalColor(string name, Color color)
		{
			s_globals[name] = color;
		}
	}
}

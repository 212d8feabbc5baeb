// Stand-in for the Unity engine: Material, a shader with its values (kept, not drawn). Every
// property is there: a blank shader has them all.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<int, object> m_values = new Dictionary<int, object>();
		readonly HashSet<string> m_keywords = new HashSet<string>();

		public Shader shader;

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public bool HasProperty(int nameID)
		{
			return true;
		}

		public void SetFloat(int nameID, float value)
		{
			m_values[nameID] = value;
		}

		public void SetVector(int nameID, Vector4 value)
		{
			m_values[nameID] = value;
		}

		public void EnableKeyword(string keyword)
		{
			m_keywords.Add(keyword);
		}

		public void DisableKeyword(string keyword)
		{
			m_keywords.Remove(keyword);
		}
	}
}

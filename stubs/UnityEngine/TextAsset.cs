// Stand-in for the Unity engine: TextAsset, a text or binary file among the game's assets.
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] m_bytes;

		internal TextAsset(byte[] bytes)
		{
			m_bytes = bytes;
		}

		public string text
		{
			get { return Encoding.UTF8.GetString(m_bytes); }
		}
	}
}

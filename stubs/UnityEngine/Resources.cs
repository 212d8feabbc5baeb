// Stand-in for the Unity engine: Resources, assets by path; they are blank placeholders (see
// Placeholders: prefabs by name, TextAssets from ./UnityData/Resources).
namespace UnityEngine
{
	public static class Resources
	{
		public static T Load<T>(string path) where T : Object
		{
			return (T)Placeholders.ForType(path, typeof(T));
		}
	}
}

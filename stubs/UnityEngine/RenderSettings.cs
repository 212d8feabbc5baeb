// Stand-in for the Unity engine: RenderSettings, scene look settings (kept, nothing is drawn).
namespace UnityEngine
{
	public static class RenderSettings
	{
		public static bool fog;
	}
}

// Stand-in for the Unity engine: Texture2D, a 2D image (blank: no pixels are kept).
namespace UnityEngine
{
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
		}
	}
}

// Stand-in for the Unity engine: Texture, an image (no pixels are kept).
namespace UnityEngine
{
	public class Texture : Object
	{
	}
}

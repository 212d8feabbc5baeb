// Stand-in for the Unity engine: Light, a light source in the scene (nothing is lit).
namespace UnityEngine
{
	public class Light : Behaviour
	{
	}
}

// Stand-in for the Unity engine: ParticleSystem, an effect emitter (nothing is drawn).
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public void Play()
		{
		}

		public void Stop()
		{
		}
	}
}

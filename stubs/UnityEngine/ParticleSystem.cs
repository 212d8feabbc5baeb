// Stand-in for the Unity engine: ParticleSystem, an effect emitter (nothing is drawn).
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public float playbackSpeed = 1f;

		public void Play()
		{
		}

		public void Stop()
		{
		}
	}
}

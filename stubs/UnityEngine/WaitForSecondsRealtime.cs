// Stand-in for the Unity engine: WaitForSecondsRealtime, a coroutine wait in real time.
namespace UnityEngine
{
	public class WaitForSecondsRealtime : YieldInstruction
	{
		internal readonly float m_seconds;

		public WaitForSecondsRealtime(float time)
		{
			m_seconds = time;
		}
	}
}

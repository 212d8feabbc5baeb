// Stand-in for the Unity engine: AsyncOperation, work that finishes later; a coroutine can wait on it.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal bool m_isDone;
		internal float m_progress;

		public bool isDone
		{
			get { return m_isDone; }
		}

		public float progress
		{
			get { return m_progress; }
		}

		internal void Finish()
		{
			m_progress = 1f;
			m_isDone = true;
		}
	}
}

// Stand-in for the Unity engine: AnimatorStateInfo, where an Animator's state is.
namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		readonly float m_normalizedTime;

		internal AnimatorStateInfo(float normalizedTime)
		{
			m_normalizedTime = normalizedTime;
		}

		/// <summary>Played length in loops: 1 is once through.</summary>
		public float normalizedTime
		{
			get { return m_normalizedTime; }
		}
	}
}

using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>
	/// Whether the stage is cleared. A stage is cleared once it is forced clear (the last wave
	/// fell, a goal was met) and its delay has run; DecidedToBeCleard tells that the clear is
	/// already on its way.
	/// </summary>
	public class StageClearScript : MonoBehaviour
	{
		/// <summary>Seconds between the decision and the clear.</summary>
		public float Delay = 0f;

		private float m_remain = -1f;

		public bool IsCleared { get; private set; }

		public bool DecidedToBeCleard
		{
			get { return IsCleared || m_remain >= 0f; }
		}

		/// <summary>Clears the stage now, or after Delay when immediately is false.</summary>
		public void ForceStageClear(bool immediately)
		{
			if (IsCleared)
				return;
			if (immediately || Delay <= 0f)
			{
				IsCleared = true;
				m_remain = -1f;
				return;
			}
			if (m_remain < 0f)
				m_remain = Delay;
		}

		private void Update()
		{
			if (m_remain < 0f || IsCleared)
				return;
			m_remain -= Time.deltaTime;
			if (m_remain <= 0f)
			{
				IsCleared = true;
				m_remain = -1f;
			}
		}
	}
}

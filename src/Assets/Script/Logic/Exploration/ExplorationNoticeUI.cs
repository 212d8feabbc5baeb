using System.Collections.Generic;
using UnityEngine;

namespace Assets.Script.Logic.Exploration
{
	/// <summary>
	/// The reward notices of an exploration map: rewards wait in a queue and are shown one at a
	/// time, each for ShowTime seconds.
	/// </summary>
	public class ExplorationNoticeUI : MonoBehaviour
	{
		public float ShowTime = 2f;
		public UILabel m_label;

		private readonly Queue<RewardInfo> m_queue = new Queue<RewardInfo>();
		private float m_remain;

		public RewardInfo Current { get; private set; }

		public void AddNoticeQueue(RewardInfo reward)
		{
			m_queue.Enqueue(reward);
		}

		private void Update()
		{
			if (m_remain > 0f)
			{
				m_remain -= Time.deltaTime;
				if (m_remain > 0f)
					return;
				Current = null;
				if (m_label != null)
					m_label.text = string.Empty;
			}
			if (m_queue.Count == 0)
				return;
			Current = m_queue.Dequeue();
			m_remain = ShowTime;
			if (m_label != null)
				m_label.text = Current.ToString();
		}
	}
}

using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>Returns its effect to the pool after m_time seconds, counted at the effect's speed.</summary>
	public class TimerDestruct : MonoBehaviour
	{
		public float m_time = 1f;

		private float m_remain;
		private float m_speed = 1f;

		private void OnEnable()
		{
			m_remain = m_time;
		}

		public void ChangeSpeed(float speed)
		{
			m_speed = speed;
		}

		private void Update()
		{
			m_remain -= Time.deltaTime * m_speed;
			if (m_remain <= 0f)
				GameObjectPool.Destroy(gameObject);
		}
	}
}

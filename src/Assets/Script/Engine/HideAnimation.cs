using System;

namespace Assets.Script.Engine
{
	/// <summary>An animation during which an effect is hidden, from HideStart to HideEnd seconds after it starts.</summary>
	[Serializable]
	public class HideAnimation
	{
		public string m_animationName;
		public float m_hideStart;
		public float m_hideEnd = 1f;

		private float m_elapsedTime;

		public void OnPlayHideAnimation()
		{
			m_elapsedTime = 0f;
		}

		public void Update(IEffectHandle effectHandle)
		{
			m_elapsedTime += Engine.Instance.DeltaTime;
			effectHandle.Hide(m_elapsedTime >= m_hideStart && m_elapsedTime < m_hideEnd);
		}
	}
}

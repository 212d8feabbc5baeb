/*
 * Each Update adds the engine's frame time to a timer that OnPlayOrbScaleAnimation resets. The
 * timer's fraction of m_duration sets the effect's uniform scale between 1 and m_scale.
 */
using System;
using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>An animation during which an effect grows to m_scale over m_duration seconds.</summary>
	[Serializable]
	public class OrbScale
	{
		public string m_animationName;
		public float m_scale = 1f;
		public float m_duration = 0.5f;

		private float m_elapsedTime;

		public void OnPlayOrbScaleAnimation()
		{
			m_elapsedTime = 0f;
		}

		public void Update(IEffectHandle effectHandle)
		{
			m_elapsedTime += Engine.Instance.DeltaTime;
			// For example, with m_duration 0.5, 0.25 s elapsed and m_scale 2, rate is 0.5 and the
			// scale is 1.5; a zero duration jumps straight to m_scale.
			float rate = m_duration > 0f ? Mathf.Clamp01(m_elapsedTime / m_duration) : 1f;
			if (effectHandle.EffectInstance != null)
				effectHandle.EffectInstance.transform.localScale = Vector3.one * Mathf.Lerp(1f, m_scale, rate);
		}
	}
}

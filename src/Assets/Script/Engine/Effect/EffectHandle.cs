/*
 * Applies effect operations directly to one pooled instance: destroying it through the pool,
 * stopping or re-timing its particles, timers and animators, moving it, and toggling it or its
 * renderers. Every method does nothing, or returns a default, once the instance is gone.
 */
using UnityEngine;

namespace Assets.Script.Engine.Effect
{
	/// <summary>The handle of an effect made at once: it works on the effect's object.</summary>
	public class EffectHandle : IEffectHandle
	{
		private GameObject m_instance;

		public EffectHandle(GameObject instance)
		{
			m_instance = instance;
		}

		public GameObject EffectInstance
		{
			get { return m_instance; }
		}

		public void Destroy(bool destroyNow = false)
		{
			if (m_instance != null)
				GameObjectPool.Destroy(m_instance, true, destroyNow);
			m_instance = null;
		}

		public bool TryKillAllParticles()
		{
			// Returns true whenever there is an instance, even if it has no particle systems.
			if (m_instance == null)
				return false;
			foreach (ParticleSystem particle in GameObjectPool.GetParticlesInChildren(m_instance))
				particle.Stop();
			return true;
		}

		public void ChangeTimerDestructSpeed(float animationSpeed)
		{
			if (m_instance == null)
				return;
			foreach (TimerDestruct timer in GameObjectPool.GetTimerDestructsInChildren(m_instance))
				timer.ChangeSpeed(animationSpeed);
		}

		public void ChangeParticlesSpeed(float animationSpeed)
		{
			if (m_instance == null)
				return;
			foreach (ParticleSystem particle in GameObjectPool.GetParticlesInChildren(m_instance))
				particle.playbackSpeed = animationSpeed;
		}

		public void ChangeEffectsSpeed(float animationSpeed)
		{
			if (m_instance == null)
				return;
			foreach (EffectAnimatorSpeedControl control in GameObjectPool.GetEffectAnimatorsInChildren(m_instance))
				control.ChangeSpeed(animationSpeed);
		}

		public bool ActiveSelf
		{
			get { return m_instance != null && m_instance.activeSelf; }
		}

		public Vector3 Position
		{
			// Without an instance, reads give zero position and identity rotation, and writes are
			// ignored.
			get { return m_instance != null ? m_instance.transform.position : Vector3.zero; }
			set { if (m_instance != null) m_instance.transform.position = value; }
		}

		public Quaternion Rotation
		{
			get { return m_instance != null ? m_instance.transform.rotation : Quaternion.identity; }
			set { if (m_instance != null) m_instance.transform.rotation = value; }
		}

		public void SetActive(bool active)
		{
			if (m_instance != null)
				m_instance.SetActive(active);
		}

		/// <summary>
		/// Hiding only turns child renderers off; the object stays active, unlike SetActive.
		/// </summary>
		public void Hide(bool hide)
		{
			if (m_instance == null)
				return;
			foreach (Renderer effectRenderer in GameObjectPool.GetRenderersInChildren(m_instance))
				effectRenderer.enabled = !hide;
		}
	}
}

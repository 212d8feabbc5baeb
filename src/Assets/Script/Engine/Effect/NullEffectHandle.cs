/*
 * Stands in where no effect was made, so callers never need a null check. Every operation does
 * nothing and every query returns inactive or null.
 */
using UnityEngine;

namespace Assets.Script.Engine.Effect
{
	/// <summary>The handle of an effect that was not made: every call does nothing.</summary>
	public class NullEffectHandle : IEffectHandle
	{
		public void Destroy(bool destroyNow = false)
		{
		}

		public bool TryKillAllParticles()
		{
			return false;
		}

		public void ChangeTimerDestructSpeed(float animationSpeed)
		{
		}

		public void ChangeParticlesSpeed(float animationSpeed)
		{
		}

		public void ChangeEffectsSpeed(float animationSpeed)
		{
		}

		public bool ActiveSelf
		{
			get { return false; }
		}

		/// <summary>
		/// Position and Rotation simply store what is set, so a caller reads back its own values.
		/// </summary>
		public Vector3 Position { get; set; }

		public Quaternion Rotation { get; set; }

		public void SetActive(bool active)
		{
		}

		public void Hide(bool hide)
		{
		}

		public GameObject EffectInstance
		{
			get { return null; }
		}
	}
}

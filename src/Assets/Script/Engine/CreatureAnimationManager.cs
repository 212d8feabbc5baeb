/*
 * Init or ReplaceAnimatorRelatives must run before any Animator is driven; until then, plays only
 * move the internal clock. PlayAnimation resets the clock and looks up the clip length. Update
 * advances normalized time by delta times speed over length, while a pause freezes both the clock
 * and the Animator's speed. The motion effect and sound scripts hear of each play when asked to,
 * and the blood effect is placed through the motion effect script.
 */
using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>
	/// Plays a creature's animations and keeps their clock: which one plays, how far it has run
	/// (normalized, 1 is the end), whether it reached its cancel point, pauses and speed. The
	/// Animator is driven when the creature has one; the clock runs either way, with the clip's
	/// length when the controller knows it and DefaultLength otherwise.
	/// </summary>
	public class CreatureAnimationManager
	{
		public const float DefaultLength = 1f;

		private readonly CreatureScript m_creature;
		private Animator m_animator;
		private MotionEffectScript m_motionEffect;
		private MotionSoundScript m_motionSound;
		private string m_current = string.Empty;
		private float m_length = DefaultLength;
		private float m_normalizedTime;
		private float m_cancelableAfter;
		/// <summary>
		/// Seconds left of a pause; while positive, the clock stops.
		/// </summary>
		private float m_pauseTime;
		private float m_stopRootMotionTime;
		/// <summary>
		/// Makes the next PlayAnimation use Play instead of CrossFade; it clears after that call.
		/// </summary>
		private bool m_crossFadeOffOnce;
		/// <summary>
		/// The wanted speed, kept apart from the Animator's speed because a pause sets that to 0.
		/// </summary>
		private float m_speed = 1f;

		public CreatureAnimationManager(CreatureScript creature)
		{
			m_creature = creature;
		}

		public void Init()
		{
			m_animator = m_creature.GetComponent<Animator>();
			if (m_animator != null)
				m_animator.speed = m_speed;
		}

		public void ReplaceAnimatorRelatives(RuntimeAnimatorController animatorController, MotionEffectScript motionEffect, MotionSoundScript motionSound)
		{
			if (m_animator == null)
				m_animator = m_creature.GetComponent<Animator>();
			if (m_animator != null && animatorController != null)
				m_animator.runtimeAnimatorController = animatorController;
			m_motionEffect = motionEffect;
			m_motionSound = motionSound;
		}

		public float Speed
		{
			get { return m_speed; }
			set
			{
				m_speed = value;
				if (m_animator != null)
					m_animator.speed = m_pauseTime > 0f ? 0f : value;
			}
		}

		public float AnimaorSpeed
		{
			get { return m_animator != null ? m_animator.speed : m_speed; }
		}

		public string Current
		{
			get { return m_current; }
		}

		public float NormalizedTime
		{
			get { return m_normalizedTime; }
		}

		public bool IsAnimationOver
		{
			get { return m_normalizedTime >= 1f; }
		}

		/// <summary>True once the animation passed the cancel point given when it started.</summary>
		public bool IsCancelable
		{
			// A cancel point of 0 or less means the animation never becomes cancelable.
			get { return m_cancelableAfter > 0f && m_normalizedTime >= m_cancelableAfter; }
		}

		public float CurrentLength
		{
			// Example: a 2 second clip at speed 0.5 takes 4 seconds; a zero or negative speed
			// reports the unscaled length.
			get { return m_speed > 0f ? m_length / m_speed : m_length; }
		}

		public float CurrentUnscaledLength
		{
			get { return m_length; }
		}

		public bool RootMotionStopped
		{
			get { return m_stopRootMotionTime > 0f; }
		}

		public void PlayAnimation(string animationName, bool restart, float cancelableAfter, bool crossFade, float normalizedTime, bool sendToMotion)
		{
			// The same name without restart is ignored, keeping its clock and cancel point.
			if (!restart && m_current == animationName)
				return;
			m_current = animationName;
			m_normalizedTime = Mathf.Clamp01(normalizedTime);
			m_cancelableAfter = cancelableAfter;
			m_length = ClipLength(animationName);
			if (m_animator != null && m_animator.runtimeAnimatorController != null)
			{
				// Cross-fades over a normalized transition of 0.1 on layer 0, starting at the
				// given normalized time.
				if (crossFade && !m_crossFadeOffOnce)
					m_animator.CrossFade(animationName, 0.1f, 0, m_normalizedTime);
				else
					m_animator.Play(animationName, 0, m_normalizedTime);
			}
			// The one-off cross-fade block is used up even when no Animator plays.
			m_crossFadeOffOnce = false;
			if (!sendToMotion)
				return;
			if (m_motionEffect != null)
				m_motionEffect.OnAnimation(animationName);
			if (m_motionSound != null)
				m_motionSound.OnAnimation(animationName);
		}

		private float ClipLength(string animationName)
		{
			if (m_animator == null || m_animator.runtimeAnimatorController == null)
				return DefaultLength;
			// The first clip with the name and a positive length wins; a missing or zero-length
			// clip falls back to DefaultLength.
			foreach (AnimationClip clip in m_animator.runtimeAnimatorController.animationClips)
			{
				if (clip != null && clip.name == animationName && clip.length > 0f)
					return clip.length;
			}
			return DefaultLength;
		}

		public void CrossFadeOffOnce()
		{
			m_crossFadeOffOnce = true;
		}

		/// <summary>Holds the animation still for the given seconds (the hit stop of a blow).</summary>
		public void Pause(float time)
		{
			// Overlapping pauses keep the longer remaining time instead of adding them.
			m_pauseTime = Mathf.Max(m_pauseTime, time);
			if (m_animator != null)
				m_animator.speed = 0f;
		}

		public void StopRootMotion(float time)
		{
			m_stopRootMotionTime = Mathf.Max(m_stopRootMotionTime, time);
		}

		public void SetLookAt(float relativeYaw)
		{
			if (m_animator != null)
				m_animator.SetFloat("neck", relativeYaw);
		}

		public void Update(float deltaTime)
		{
			if (m_stopRootMotionTime > 0f)
				m_stopRootMotionTime -= deltaTime;
			// While paused the clock does not advance. The Animator's speed comes back on the
			// frame the pause runs out, and leftover pause time is not turned into movement that
			// frame.
			if (m_pauseTime > 0f)
			{
				m_pauseTime -= deltaTime;
				if (m_pauseTime <= 0f && m_animator != null)
					m_animator.speed = m_speed;
				return;
			}
			// Example: a 2 second clip at speed 1 with a deltaTime of 0.5 moves 0.25; normalized
			// time is not clamped here and can pass 1.
			if (m_length > 0f)
				m_normalizedTime += deltaTime * m_speed / m_length;
		}

		public void PlayBloodEffect(CreatureScript attacker, int invokerClassID, Vector3? attackPosition, float height)
		{
			if (m_motionEffect == null)
				return;
			// Blood starts half the given height above the creature and moves out by its radius
			// toward the attacker on the ground plane. With no attack position, or an attacker at
			// the same ground point, it stays at the center.
			Vector3 position = m_creature.Position + Vector3.up * (height * 0.5f);
			if (attackPosition.HasValue)
			{
				Vector3 toAttacker = attackPosition.Value - m_creature.Position;
				toAttacker.y = 0f;
				position += toAttacker.normalized * m_creature.Radius;
			}
			m_motionEffect.PlayBloodEffect(invokerClassID, position);
		}

		public void ClearMotionEffect()
		{
			if (m_motionEffect != null)
				m_motionEffect.Clear();
		}

		public void ClearMotionSound()
		{
			if (m_motionSound != null)
				m_motionSound.Clear();
		}
	}
}

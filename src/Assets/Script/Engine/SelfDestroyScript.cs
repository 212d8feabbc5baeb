/*
 * Handles the death and removal of a creature that destroys itself. Init stores the owner and, for
 * a positive m_duration, schedules removal after that time. SelfDestroy registers the deals when
 * this side is host, spawns the after-death effect at the offset position, reports the death and
 * hides and invalidates the creature. It then removes the creature after 4 seconds.
 */
using System.Collections;
using ServerLibrary.Packets;
using UnityEngine;
using Assets.Script.Engine;

namespace Assets.Script.Engine
{
	public class SelfDestroyScript : MonoBehaviour
	{
		public string m_animation;
		public GameObject m_effectAfterDie;
		public Vector3 m_offset;
		public AttackTable.Deal[] m_deals;
		public bool m_explodeWhenDie;
		public float m_duration;
		public int m_skillID;

		private CreatureScript m_creature;

		public string AnimationName
		{
			get { return m_animation; }
		}

		/// <summary>
		/// Must run before SelfDestroy, since every later step uses m_creature.
		/// </summary>
		public void Init(CreatureScript owner)
		{
			m_creature = owner;

			if (m_duration > 0f)
			{
				StartCoroutine(DestoryByTime(m_duration));
			}
		}

		private IEnumerator DestoryByTime(float duration)
		{
			yield return new WaitForSeconds(duration);

			m_creature.Hide(CreatureHide.None, CreatureHidePriority.BySelfDestroy);

			if (!Util.IsNull(m_creature))
			{
				m_creature.DestroyNow();
			}
		}

		public void SelfDestroy()
		{
	        if (Engine.Instance.IsHost)
	        {
				m_creature.RegisterStandAloneDeals(m_deals);
	        }

	        if (m_effectAfterDie != null)
	        {
				GameObjectPool.Instantiate(m_effectAfterDie, transform.position + m_offset, transform.rotation, false);
	        }

	        Engine.Instance.CombatRecorder.OnDead(m_creature);

			Hide();

			StartCoroutine(DestoryByTime(4.0f));
		}

		private void Hide()
		{
			// Hides the creature fully and turns off its nav mesh agent, so the creature neither
			// shows nor moves during the 4-second wait.
			m_creature.Hide(CreatureHide.All, CreatureHidePriority.BySelfDestroy);

			m_creature.Invalidate();

			m_creature.SetEnableNavMeshAgent(false);

			m_creature.IsDead = true;
		}
	}
}

/*
 * Passes one creature's life-cycle notices on to scene event sockets. CreatureScript calls the On*
 * methods and TryActivateHpEvent, and each hands its socket array to Fire with the creature as
 * activator. Each hp event records in m_used whether it has fired, and OnInit clears every m_used
 * flag.
 */
using System;
using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>
	/// Scene events tied to one creature: event sockets fired when it starts, dies, is rescued,
	/// attacks, is hit, or falls below an hp share.
	/// </summary>
	public class CreatureEventScript : MonoBehaviour
	{
		[Serializable]
		public class HpEvent
		{
			/// <summary>Fires once when hp falls to this share of max hp (0..1) or below.</summary>
			public float m_hpRate;
			public EventReceiveSocket[] m_sockets = new EventReceiveSocket[0];
			/// <summary>
			/// Not serialized, so it exists only at runtime and never goes into the prefab or scene
			/// data.
			/// </summary>
			[NonSerialized]
			public bool m_used;
		}

		public EventReceiveSocket[] m_initEvents = new EventReceiveSocket[0];
		public EventReceiveSocket[] m_dieEvents = new EventReceiveSocket[0];
		public EventReceiveSocket[] m_rescuedEvents = new EventReceiveSocket[0];
		public EventReceiveSocket[] m_attackEvents = new EventReceiveSocket[0];
		public EventReceiveSocket[] m_attackHitOnceEvents = new EventReceiveSocket[0];
		public EventReceiveSocket[] m_defeatEvents = new EventReceiveSocket[0];
		public HpEvent[] m_hpEvents = new HpEvent[0];

		/// <summary>
		/// A null array or null entries are skipped, so empty inspector slots do no harm; sockets
		/// fire in array order.
		/// </summary>
		private static void Fire(EventReceiveSocket[] sockets, CreatureScript activator, GameObject trigger)
		{
			if (sockets == null)
				return;
			foreach (EventReceiveSocket socket in sockets)
			{
				if (socket != null)
					socket.Activate(activator, trigger);
			}
		}

		public void OnInit(CreatureScript creature)
		{
			// Clearing before the init sockets fire lets the hp events fire again when the
			// creature is started anew.
			foreach (HpEvent hpEvent in m_hpEvents)
				hpEvent.m_used = false;
			Fire(m_initEvents, creature, gameObject);
		}

		public void OnDie(CreatureScript creature)
		{
			Fire(m_dieEvents, creature, gameObject);
		}

		public void OnRescued(CreatureScript creature)
		{
			Fire(m_rescuedEvents, creature, gameObject);
		}

		public void OnAttack(CreatureScript creature, CreatureScript target)
		{
			Fire(m_attackEvents, creature, gameObject);
		}

		public void OnAttackHitOnce(CreatureScript creature)
		{
			Fire(m_attackHitOnceEvents, creature, gameObject);
		}

		public void OnDefeat(CreatureScript creature, CreatureScript attacker)
		{
			Fire(m_defeatEvents, creature, gameObject);
		}

		public void TryActivateHpEvent(CreatureScript creature, GameObject trigger)
		{
			foreach (HpEvent hpEvent in m_hpEvents)
			{
				// Checked in array order: with m_hpRate 0.5 and HpRate 0.4 the event fires, and
				// m_used blocks it until OnInit. A hit that drops hp past several thresholds fires
				// all of them in the same call.
				if (hpEvent.m_used || creature.HpRate > hpEvent.m_hpRate)
					continue;
				hpEvent.m_used = true;
				Fire(hpEvent.m_sockets, creature, trigger);
			}
		}
	}
}

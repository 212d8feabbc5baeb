/*
 * Registers with a creature's buff manager on init and unregisters on death. When a buff is added
 * or removed, it activates every socket configured for that buff type, passing the creature and
 * this game object. Timeover and tag notifications are accepted but do nothing.
 */
using System;
using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>
	/// Scene events fired when buffs of given types come onto or go off one creature.
	/// </summary>
	public class BuffEventScript : MonoBehaviour, IBuffEventObserver
	{
		[Serializable]
		public class BuffEvent
		{
			public int m_buffTypeID;
			public EventReceiveSocket[] m_addEvents = new EventReceiveSocket[0];
			public EventReceiveSocket[] m_removeEvents = new EventReceiveSocket[0];
		}

		public BuffEvent[] m_buffEvents = new BuffEvent[0];

		private CreatureScript m_creature;

		public void OnInit(CreatureScript creature)
		{
			m_creature = creature;
			creature.BuffManager.AddObserver(this);
		}

		public void OnDie(CreatureScript creature)
		{
			creature.BuffManager.RemoveObserver(this);
		}

		/// <summary>
		/// Every entry with a matching type ID fires, so two entries for the same type both
		/// activate; null sockets in the arrays are skipped.
		/// </summary>
		private void Fire(BuffData buffData, bool added)
		{
			foreach (BuffEvent buffEvent in m_buffEvents)
			{
				if (buffEvent.m_buffTypeID != buffData.m_buffTypeID)
					continue;
				foreach (EventReceiveSocket socket in added ? buffEvent.m_addEvents : buffEvent.m_removeEvents)
				{
					if (socket != null)
						socket.Activate(m_creature, gameObject);
				}
			}
		}

		/// <summary>
		/// Level, generation, origin and seed damage are not used; only the buff's type ID chooses
		/// which events fire.
		/// </summary>
		public void AddBuff(BuffData buffData, int level, int currentGeneration, CreatureScript origin, int seedDamage)
		{
			Fire(buffData, true);
		}

		public void RemoveBuff(BuffData buffData)
		{
			Fire(buffData, false);
		}

		public void PrepareToTimeover(BuffData buffData)
		{
		}

		public void TagIn(BuffData buffData, int level)
		{
		}

		public void TagOut(BuffData buffData)
		{
		}
	}
}

using System.Collections.Generic;
using ServerLibrary.Packets;
using UnityEngine;

namespace Assets.Script
{
	/// <summary>
	/// The scene objects that react to creatures (breakable objects, switches) by NetID, so
	/// packets about them find them.
	/// </summary>
	public class TriggerRepository
	{
		private readonly Dictionary<NetID, ITriggerInteraction> m_triggers = new Dictionary<NetID, ITriggerInteraction>();

		public void Add(ITriggerInteraction trigger)
		{
			if (trigger.NetID == NetID.Invalid || m_triggers.ContainsKey(trigger.NetID))
			{
				Debug.LogWarning("Trigger NetID invalid or used twice : " + trigger.NetID);
				return;
			}
			m_triggers.Add(trigger.NetID, trigger);
		}

		public void Remove(NetID netID)
		{
			m_triggers.Remove(netID);
		}

		public void Clear()
		{
			m_triggers.Clear();
		}

		public ITriggerInteraction Get(NetID netID)
		{
			ITriggerInteraction trigger;
			return m_triggers.TryGetValue(netID, out trigger) ? trigger : null;
		}
	}
}

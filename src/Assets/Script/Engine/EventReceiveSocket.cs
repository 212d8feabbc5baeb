using System;
using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>
	/// A link from a scene event to one event of a receiver: activating the socket triggers that
	/// event.
	/// </summary>
	[Serializable]
	public class EventReceiveSocket
	{
		public AbstractTriggerEventReceiver m_receiver;
		public int m_eventIndex;

		public bool IsValid
		{
			get { return m_receiver != null; }
		}

		public void Activate(CreatureScript activator, GameObject trigger)
		{
			if (m_receiver == null)
				return;
			m_receiver.Activate(activator, trigger, m_eventIndex);
		}
	}
}

using System.Collections.Generic;
using ServerLibrary.Packets;

namespace Assets.Script.Engine
{
	/// <summary>
	/// The creatures shown in a waiting room by the member's NetID, so chat can put the speech
	/// bubbles over them. The local player's creature is kept under MyPlayerNetID.
	/// </summary>
	public class WaitingRoomCreatureHandler
	{
		private readonly Dictionary<NetID, CreatureScript> m_creatures = new Dictionary<NetID, CreatureScript>();

		public NetID MyPlayerNetID
		{
			get { return Engine.Instance.PlayerInfo != null ? Engine.Instance.PlayerInfo.NetID : NetID.Invalid; }
		}

		public void Add(NetID netID, CreatureScript creature)
		{
			m_creatures[netID] = creature;
		}

		public CreatureScript Get(NetID netID)
		{
			CreatureScript creature;
			return m_creatures.TryGetValue(netID, out creature) ? creature : null;
		}

		public void Clear(NetID netID)
		{
			m_creatures.Remove(netID);
		}

		public void ClearAll()
		{
			m_creatures.Clear();
		}
	}
}

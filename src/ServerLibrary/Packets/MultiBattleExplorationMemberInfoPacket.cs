/*
 * Setup data for exploration mode: host flag, own NetID, members with their spawn indexes and
 * UnityEngine positions, start flag, trigger data, tickets, currency and time options.
 */
using UnityEngine;

namespace ServerLibrary.Packets
{
	public class MultiBattleExplorationMemberInfoPacket : IPacket
	{
		public bool IsHost;
		public NetID MyNetID;
		public CreatureInfo[] Members;
		/// <summary>
		/// Unlike the coop form's single spawnIndex, spawn indexes and positions come here as
		/// arrays.
		/// </summary>
		public int[] MemberSpawnIndexs;
		public Vector3[] Positions;
		public bool IsStart;
		public int TriggerCondition;
		public int[] TriggerEventIDs;
		public int TicketCount;
		/// <summary>
		/// TicketRemainTime is a long, while other member info packets use an int RemainSec.
		/// </summary>
		public long TicketRemainTime;
		public Gold Gold;
		public Gem Gem;
		public TimeOptionInfo[] TimeOptionInfos;

		public PacketID ID
		{
			get { return PacketID.MultiBattleExplorationMemberInfo; }
		}
	}
}

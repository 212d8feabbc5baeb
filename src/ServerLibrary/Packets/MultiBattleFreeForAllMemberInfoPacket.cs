/*
 * Setup data for free-for-all: spawn slot, members, a single UnityEngine position with HP, start
 * flag, tickets and total gems.
 */
using UnityEngine;

namespace ServerLibrary.Packets
{
	public class MultiBattleFreeForAllMemberInfoPacket : IPacket
	{
		public int SpawnIndex;
		public CreatureInfo[] Members;
		public Vector3 Position;
		public int HealthPoint;
		public bool IsStart;
		public int TicketCount;
		public int RemainSec;
		public Gem TotalGem;

		public PacketID ID
		{
			get { return PacketID.MultiBattleFreeForAllMemberInfo; }
		}
	}
}

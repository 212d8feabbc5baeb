/*
 * Battle setup snapshot with an IsHost flag, a Unity Vector3 position, and creature arrays, spawn
 * indexes and a TeamType for each of the My and Target sides. It also carries a ticket count, Gold
 * and Gem.
 */
using ServerLibrary.Packets.Guild;
using UnityEngine;

namespace ServerLibrary.Packets.GuildBattle
{
	public class GuildBattleMemberInfoPacket : IPacket
	{
		public bool IsHost;
		public Vector3 MyCreaturePos;
		public CreatureInfo[] MyCreatureInfos;
		public CreatureInfo[] TargetCreatureInfos;
		public int[] MyTeamSpawnIndexs;
		public int[] TargetTeamSpawnIndexs;
		public TeamType MyTeamType;
		public TeamType TargetTeamType;
		public int TicketCount;
		public Gold Gold;
		public Gem Gem;

		public PacketID ID
		{
			get { return PacketID.GuildBattleMemberInfo; }
		}
	}
}

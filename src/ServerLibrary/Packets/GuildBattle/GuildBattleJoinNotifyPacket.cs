/*
 * Join notification that mirrors My and Target fields, each with a GuildEmblemInfo and an int team
 * ranking, tagged PacketID.GuildBattleJoinNotify.
 */
using ServerLibrary.Packets.Guild;

namespace ServerLibrary.Packets.GuildBattle
{
	public class GuildBattleJoinNotifyPacket : IPacket
	{
		public GuildEmblemInfo MyGuildEmblemInfo;
		public GuildEmblemInfo TargetGuildEmblemInfo;
		public int MyTeamRanking;
		public int TargetTeamRanking;

		public PacketID ID
		{
			get { return PacketID.GuildBattleJoinNotify; }
		}
	}
}

/*
 * Guild battle score notice with plain scores plus per-guild GuildScore entries.
 */
namespace ServerLibrary.Packets
{
	public class MultiBattleGuildBattleScoreNotifyPacket : IPacket
	{
		public long[] Scores;
		public GuildScore[] GuildScores;

		public PacketID ID
		{
			get { return PacketID.MultiBattleGuildBattleScoreNotify; }
		}
	}
}

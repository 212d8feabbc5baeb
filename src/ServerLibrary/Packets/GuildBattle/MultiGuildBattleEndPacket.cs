/*
 * End-of-battle report with a MultiBattleResult, member and guild score arrays, long score totals,
 * Gold, GuildPoint, ticket use and count, and a Disconnect flag. It has no IsSuccess check.
 */
namespace ServerLibrary.Packets.GuildBattle
{
	public class MultiGuildBattleEndPacket : IPacket
	{
		public MultiBattleResult Result;
		public long Score;
		public int Ranking;
		public GuildMemberScore[] AllScores;
		public GuildScore[] GuildScores;
		public long MyScore;
		public bool WinWithGuildMember;
		public Gold Gold;
		public int GuildPoint;
		public long TotalMyScore;
		public bool UseTicket;
		public int TicketCount;
		public bool Disconnect;

		public PacketID ID
		{
			get { return PacketID.MultiGuildBattleEnd; }
		}
	}
}

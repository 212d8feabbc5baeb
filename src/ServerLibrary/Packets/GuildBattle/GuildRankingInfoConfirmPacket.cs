/*
 * Ranking result holding its own Ranking, a long RankScore, TotalGuildCount, an IsReward flag, a
 * GuildRankingInfo array and a TicketCount. IsSuccess holds only for code 0, and MessageIndex
 * returns the code as is.
 */
using ServerLibrary.Packets.Guild;

namespace ServerLibrary.Packets.GuildBattle
{
	public class GuildRankingInfoConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public int Ranking;
		public long RankScore;
		public int TotalGuildCount;
		public bool IsReward;
		public GuildRankingInfo[] GuildRankingInfos;
		public int TicketCount;

		public PacketID ID
		{
			get { return PacketID.GuildRankingInfoConfirm; }
		}

		public bool IsSuccess
		{
			get { return Result == ResultType.Success; }
		}

		public int MessageIndex
		{
			get { return (int)Result; }
		}
	}
}

/*
 * Reply holding elite-battle standing: map IDs, rank score, ranking, wins, reward flag, ranker
 * list, user and ticket counts, and an InfoTime value, alongside a result code.
 */
namespace ServerLibrary.Packets
{
	public class CoopEliteBattleInfoConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public MapID[] MapIDs;
		public long RankScore;
		public int Ranking;
		public int WinCount;
		public bool IsReward;
		public EliteRaidRankerInfo[] RankerInfos;
		public int TotalUserCount;
		public int TicketCount;
		public long InfoTime;

		public PacketID ID
		{
			get { return PacketID.CoopEliteBattleInfoConfirm; }
		}

		/// <summary>
		/// True only for ResultType.Success (0); any other integer in Result reads as failure.
		/// </summary>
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

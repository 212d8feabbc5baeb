/*
 * Defence mode ranking reply with strategy and rank figures, play time, stone HP, map grade,
 * reward flag, rankers and a user total.
 */
namespace ServerLibrary.Packets
{
	public class RankingDefenceModeInfoConfirmPacket : IPacket
	{
		public bool Success;
		public int StrategyPoint;
		public int StrategyRewardCount;
		public long RankScore;
		public int Ranking;
		public long PlayTime;
		/// <summary>
		/// Stored as a byte, so stone HP is limited to 0 through 255.
		/// </summary>
		public byte StoneHP;
		public int MapGrade;
		public bool IsReward;
		public RankerDefenceModeInfo[] RankerInfos;
		public int TotalUserCount;

		public PacketID ID
		{
			get { return PacketID.RankingDefenceModeInfoConfirm; }
		}
	}
}

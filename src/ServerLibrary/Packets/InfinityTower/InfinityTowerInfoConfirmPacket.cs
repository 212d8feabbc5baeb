/*
 * Reply tagged InfinityTowerInfoConfirm that carries the player's rank score, ranking, play time,
 * stage count and signed-byte tower level. It also carries a reward flag, the top rankers, the
 * total user count and the ticket count.
 */
namespace ServerLibrary.Packets.InfinityTower
{
	public class InfinityTowerInfoConfirmPacket : IPacket
	{
		public bool Success;
		public long RankScore;
		public int Ranking;
		public long PlayTime;
		public int StageCount;
		public sbyte InfinityTowerLevel;
		public bool IsReward;
		public RankerInfo[] RankerInfos;
		public int TotalUserCount;
		public int TicketCount;

		public PacketID ID
		{
			get { return PacketID.InfinityTowerInfoConfirm; }
		}
	}
}

/*
 * End-of-battle data for free-for-all: the result, kill counts, rank score, all players' scores,
 * and honor points reported as a base, a bonus and a single HonorPoint, with the total user count
 * and ranking.
 */
namespace ServerLibrary.Packets
{
	public class MultiBattleFreeForAllEndPacket : IPacket
	{
		public MultiBattleResult Result;
		public int KillCount;
		public int MaxSerialKillCount;
		public long RankScore;
		public FreeForAllScore[] AllScores;
		public int BaseHonorPoint;
		public int BonusHonorPoint;
		public int HonorPoint;
		public int TotalUser;
		public int TotalRanking;

		public PacketID ID
		{
			get { return PacketID.MultiBattleFreeForAllEnd; }
		}
	}
}

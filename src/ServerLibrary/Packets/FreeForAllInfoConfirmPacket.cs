/*
 * Reply with a ranking, a score, counts, a reward flag and a ranker list, reporting success
 * through a plain bool.
 */
namespace ServerLibrary.Packets
{
	public class FreeForAllInfoConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public bool Success;
		public int Ranking;
		public long RankScore;
		public int TotalUserCount;
		public int MaxSerialKill;
		public bool IsReward;
		public FreeForAllRankerInfo[] Rankers;

		public PacketID ID
		{
			get { return PacketID.FreeForallInfoConfirm; }
		}

		public bool IsSuccess
		{
			get { return Success; }
		}

		/// <summary>
		/// Always 0, so a failure carries no distinct message index.
		/// </summary>
		public int MessageIndex
		{
			get { return 0; }
		}
	}
}

/*
 * Reply to ending a ranking league battle, with a result code and a RankingBattleResult.
 */
namespace ServerLibrary.Packets
{
	public class RankingLeagueEndConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public RankingBattleResult RankingBattleResult;

		public PacketID ID
		{
			get { return PacketID.RankingLeagueEndConfirm; }
		}

		public bool IsSuccess
		{
			get { return Result == ResultType.Success; }
		}

		public int MessageIndex
		{
			// Raw result code, where 0 means Success.
			get { return (int)Result; }
		}
	}
}

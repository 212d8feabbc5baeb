/*
 * Reply wrapping one RankingLeagueInfo with a result code.
 */
namespace ServerLibrary.Packets
{
	public class RankingLeagueInfoConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public RankingLeagueInfo RankingLeagueInfo;

		public PacketID ID
		{
			get { return PacketID.RankingLeagueInfoConfirm; }
		}

		public bool IsSuccess
		{
			get { return Result == ResultType.Success; }
		}

		public int MessageIndex
		{
			// Raw result code, 0 on Success.
			get { return (int)Result; }
		}
	}
}

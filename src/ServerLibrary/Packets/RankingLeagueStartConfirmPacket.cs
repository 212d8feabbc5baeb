/*
 * Reply to a league start request that gives a match room ID and a result code.
 */
namespace ServerLibrary.Packets
{
	public class RankingLeagueStartConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public int MatchRoomID;

		public PacketID ID
		{
			get { return PacketID.RankingLeagueStartConfirm; }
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

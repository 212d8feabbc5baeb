/*
 * Reply with the new royal rank, its long experience value and a result code.
 */
namespace ServerLibrary.Packets
{
	public class RoyalRankUpConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public int RoyalRank;
		public long RoyalRankExp;

		public PacketID ID
		{
			get { return PacketID.RoyalRankUpConfirm; }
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

/*
 * Reply carrying Gold and a separate RewardGold, plus a result code.
 */
namespace ServerLibrary.Packets
{
	public class RestRewardForMaxLevelConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public Gold Gold;
		public Gold RewardGold;

		public PacketID ID
		{
			get { return PacketID.RestRewardForMaxLevelConfirm; }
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

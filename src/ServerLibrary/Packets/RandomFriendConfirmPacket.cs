/*
 * Reply listing RandomFriendInfo entries, with a result code.
 */
namespace ServerLibrary.Packets
{
	public class RandomFriendConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public RandomFriendInfo[] RandomFriendInfos;

		public PacketID ID
		{
			get { return PacketID.RandomFriendConfirm; }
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

/*
 * Reply to sending a friend invite, with a result code and a FriendInfo.
 */
namespace ServerLibrary.Packets
{
	public class FriendInviteConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public FriendInfo FriendInfo;

		public PacketID ID
		{
			get { return PacketID.FriendInviteConfirm; }
		}

		/// <summary>
		/// Only result 0 succeeds; MessageIndex returns the raw code.
		/// </summary>
		public bool IsSuccess
		{
			get { return Result == ResultType.Success; }
		}

		public int MessageIndex
		{
			get { return (int)Result; }
		}
	}
}

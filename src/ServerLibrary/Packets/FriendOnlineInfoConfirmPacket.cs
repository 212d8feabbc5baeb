/*
 * Reply listing FriendInfo entries with sent and received invitation counts, a Reflush flag and a
 * result code.
 */
namespace ServerLibrary.Packets
{
	public class FriendOnlineInfoConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public FriendInfo[] FriendInfos;
		public int SendInvitations;
		public int ReceiveInviations;
		public bool Reflush;

		public PacketID ID
		{
			get { return PacketID.FriendOnlineInfoConfirm; }
		}

		/// <summary>
		/// Result 0 is success; other codes pass through MessageIndex.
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

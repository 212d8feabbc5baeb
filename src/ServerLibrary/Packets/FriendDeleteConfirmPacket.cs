/*
 * Reply to deleting a friend, holding only a result code.
 */
namespace ServerLibrary.Packets
{
	public class FriendDeleteConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;

		public PacketID ID
		{
			get { return PacketID.FriendDeleteConfirm; }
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

/*
 * Reply to selling stack items, returning a stack count and a client updater. Success is a Result
 * of 0.
 */
namespace ServerLibrary.Packets
{
	public class StackItemSellConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public int StackCount;
		public ClientUpdaterNotifyPacket _ClientUpdater;

		public PacketID ID
		{
			get { return PacketID.StackItemSellConfirm; }
		}

		public bool IsSuccess
		{
			get { return Result == ResultType.Success; }
		}

		public int MessageIndex
		{
			// The message index is the result code cast to int.
			get { return (int)Result; }
		}
	}
}

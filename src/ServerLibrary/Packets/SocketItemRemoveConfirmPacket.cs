/*
 * Reply to removing socket items, returning the updated stack items, the equipment item and the
 * gold total. IsSuccess holds only when Result is 0.
 */
namespace ServerLibrary.Packets
{
	public class SocketItemRemoveConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public StackInventoryItem[] StackInventoryItems;
		public InventoryItem InventoryItem;
		public Gold Gold;

		public PacketID ID
		{
			get { return PacketID.SocketItemRemoveConfirm; }
		}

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

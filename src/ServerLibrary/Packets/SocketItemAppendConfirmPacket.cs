/*
 * Reply to setting a socket item into equipment, returning the updated item and stack item.
 * IsSuccess holds only for Result 0.
 */
namespace ServerLibrary.Packets
{
	public class SocketItemAppendConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public InventoryItem InventoryItem;
		public StackInventoryItem StackInventoryItem;

		public PacketID ID
		{
			get { return PacketID.SocketItemAppendConfirm; }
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

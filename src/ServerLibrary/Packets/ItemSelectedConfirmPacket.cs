/*
 * Reply tagged ItemSelectedConfirm that returns a result code and one inventory item. Result zero
 * is success and equals the message index.
 */
namespace ServerLibrary.Packets
{
	public class ItemSelectedConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public InventoryItem InventoryItem;

		public PacketID ID
		{
			get { return PacketID.ItemSelectedConfirm; }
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

/*
 * Reply to an accessory selection with a result code and an inventory item. IsSuccess is true only
 * for result 0, and MessageIndex exposes the raw code.
 */
namespace ServerLibrary.Packets
{
	public class AccessoriesSelectConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public InventoryItem InventoryItem;

		public PacketID ID
		{
			get { return PacketID.AccessoriesSelectConfirm; }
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

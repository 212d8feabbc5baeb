/*
 * Reply to moving a single item with shared storage. It echoes the storage type and ItemID and
 * returns the resulting InventoryItem, and IsSuccess holds only for Result 0.
 */
namespace ServerLibrary.Packets.SharedStorage
{
	public class SharedStorageItemConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public SharedStorageType SharedStorageType;
		public ItemID ItemID;
		public InventoryItem InventoryItem;

		public PacketID ID
		{
			get { return PacketID.SharedStorageItemConfirm; }
		}

		public bool IsSuccess
		{
			get { return Result == ResultType.Success; }
		}

		/// <summary>
		/// The message index is the result code unchanged.
		/// </summary>
		public int MessageIndex
		{
			get { return (int)Result; }
		}
	}
}

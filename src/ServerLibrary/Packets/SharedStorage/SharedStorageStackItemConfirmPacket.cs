/*
 * Reply to moving a stack item with shared storage. It reports StackCount and StorageStackCount
 * for the item together, and success means Result equals 0.
 */
namespace ServerLibrary.Packets.SharedStorage
{
	public class SharedStorageStackItemConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public SharedStorageType SharedStorageType;
		public StackItemTableID StackItemTableID;
		public int StackCount;
		public int StorageStackCount;

		public PacketID ID
		{
			get { return PacketID.SharedStorageStackItemConfirm; }
		}

		public bool IsSuccess
		{
			get { return Result == ResultType.Success; }
		}

		public int MessageIndex
		{
			// Converts the result code straight to int, so success gives 0.
			get { return (int)Result; }
		}
	}
}

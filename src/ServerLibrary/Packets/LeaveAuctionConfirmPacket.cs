/*
 * Reply tagged LeaveAuctionConfirm that returns a result code with updated inventory, stack
 * inventory and gems. Zero is success and is the message index.
 */
namespace ServerLibrary.Packets
{
	public class LeaveAuctionConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public InventoryItem[] UpdateInventory;
		public StackInventoryItem[] UpdateStackInventory;
		public Gem UpdateGem;

		public PacketID ID
		{
			get { return PacketID.LeaveAuctionConfirm; }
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

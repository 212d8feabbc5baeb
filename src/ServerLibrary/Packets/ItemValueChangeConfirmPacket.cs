/*
 * Reply tagged ItemValueChangeConfirm that returns a result code, the item, a stack item, the
 * integer item value and gems. Zero is success and is also the message index.
 */
namespace ServerLibrary.Packets
{
	public class ItemValueChangeConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public ItemID ItemID;
		public StackInventoryItem StackInventoryItem;
		public int ItemValue;
		public Gem Gem;

		public PacketID ID
		{
			get { return PacketID.ItemValueChangeConfirm; }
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

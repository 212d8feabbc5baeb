/*
 * Reply tagged ItemUpgradeConfirm that returns a result code, the target item, material stack
 * items, current gold, the new ItemExp and an updated inventory item.
 */
namespace ServerLibrary.Packets
{
	public class ItemUpgradeConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public ItemID TargetItemID;
		public StackInventoryItem[] MaterialStackItems;
		public Gold CurrentGold;
		public ItemExp ItemExp;
		public InventoryItem NewInventoryItem;

		public PacketID ID
		{
			get { return PacketID.ItemUpgradeConfirm; }
		}

		/// <summary>
		/// Zero is success, and MessageIndex returns the same code.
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

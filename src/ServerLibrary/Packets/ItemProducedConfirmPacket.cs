/*
 * Reply tagged ItemProducedConfirm that returns a result code and the material item IDs and infos.
 * It also returns the seed item, the produced inventory and stack items, gold and gems.
 */
namespace ServerLibrary.Packets
{
	public class ItemProducedConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public ItemID[] ItemMaterialIDs;
		public StackInventoryItem[] MaterialInfos;
		public ItemID SeedItemID;
		public InventoryItem[] InventoryItems;
		public StackInventoryItem[] StackInventoryItems;
		public Gold Gold;
		public Gem Gem;

		public PacketID ID
		{
			get { return PacketID.ItemProducedConfirm; }
		}

		/// <summary>
		/// Zero is success, and MessageIndex returns the raw code.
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

/*
 * Reply tagged ItemOptionChangeConfirm. It returns a result code, the item, its dynamic option
 * group ID and option array, a stack item and a Gem value.
 */
namespace ServerLibrary.Packets
{
	public class ItemOptionChangeConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public ItemID ItemID;
		public int DynamicOptionGroupID;
		public DynamicOption[] dynamicOptions;
		public StackInventoryItem StackInventoryItem;
		public Gem Gem;

		public PacketID ID
		{
			get { return PacketID.ItemOptionChangeConfirm; }
		}

		/// <summary>
		/// A zero Result is success, and MessageIndex returns that code.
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

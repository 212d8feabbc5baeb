/*
 * Reply tagged ItemComposeConfirm that returns a result code, one inventory item and a Gold value.
 */
namespace ServerLibrary.Packets
{
	public class ItemComposeConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType ResultCode;
		public InventoryItem InventoryItem;
		public Gold Gold;

		public PacketID ID
		{
			get { return PacketID.ItemComposeConfirm; }
		}

		/// <summary>
		/// Reads ResultCode rather than Result as the other packets do; zero still means success.
		/// </summary>
		public bool IsSuccess
		{
			get { return ResultCode == ResultType.Success; }
		}

		public int MessageIndex
		{
			get { return (int)ResultCode; }
		}
	}
}

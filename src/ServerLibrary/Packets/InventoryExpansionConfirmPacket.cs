/*
 * Reply tagged InventoryExpansionConfirm that returns a result code, an expansion count stored as
 * a byte (0 to 255) and a Gem value.
 */
namespace ServerLibrary.Packets
{
	public class InventoryExpansionConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public byte ExpansionCount;
		public Gem Gem;

		public PacketID ID
		{
			get { return PacketID.InventoryExpansionConfirm; }
		}

		/// <summary>
		/// A zero result is success and is also the message index.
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

/*
 * Reply to disassembling one item, giving a result code and two StackInventoryItem arrays,
 * TotalStackItems and OffsetStackItems.
 */
namespace ServerLibrary.Packets
{
	public class DisassembleConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public StackInventoryItem[] TotalStackItems;
		public StackInventoryItem[] OffsetStackItems;

		public PacketID ID
		{
			get { return PacketID.DisassembleConfirm; }
		}

		/// <summary>
		/// Result 0 is the only success; MessageIndex passes the raw code on.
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

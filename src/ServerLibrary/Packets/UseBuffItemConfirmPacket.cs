/*
 * Reply to using a buff item, returning the updated stack item and the timed option effects.
 * IsSuccess holds only for Result 0.
 */
namespace ServerLibrary.Packets
{
	public class UseBuffItemConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public StackInventoryItem StackInventoryItem;
		public TimeOptionInfo[] TimeOptionInfos;

		public PacketID ID
		{
			get { return PacketID.UseBuffItemConfirm; }
		}

		public bool IsSuccess
		{
			get { return Result == ResultType.Success; }
		}

		public int MessageIndex
		{
			// Nonzero result codes become the message index unchanged.
			get { return (int)Result; }
		}
	}
}

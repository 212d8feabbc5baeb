/*
 * Reply tagged IAPStartConfirm that carries a result code and a long payload. Only result zero
 * counts as success, and the raw code also serves as the message index.
 */
namespace ServerLibrary.Packets
{
	public class IAPStartConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public long Payload;

		public PacketID ID
		{
			get { return PacketID.IAPStartConfirm; }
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

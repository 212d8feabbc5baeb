/*
 * Holds a result code and a Rank for HalidomAskActivateConfirm. Code 0 alone is success, and
 * MessageIndex returns the raw code.
 */
namespace ServerLibrary.Packets
{
	public class HalidomAskActivateConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public int Rank;

		public PacketID ID
		{
			get { return PacketID.HalidomAskActivateConfirm; }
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

/*
 * Holds a result code and an int Options array for HallOfFameActivateHalidomConfirm. IsSuccess
 * needs code 0, and MessageIndex returns the code unchanged.
 */
namespace ServerLibrary.Packets
{
	public class HallOfFameActivateHalidomConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public int[] Options;

		public PacketID ID
		{
			get { return PacketID.HallOfFameActivateHalidomConfirm; }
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

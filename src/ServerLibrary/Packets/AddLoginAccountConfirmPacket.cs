/*
 * Reply to adding a login account: a result code and a platform id list. IsSuccess holds only for
 * result 0, and MessageIndex returns the code.
 */
namespace ServerLibrary.Packets
{
	public class AddLoginAccountConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public PlatformID[] PlatformTypeList;

		public PacketID ID
		{
			get { return PacketID.AddLoginAccountConfirm; }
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

/*
 * Reply to party creation that gives a result code and the new party ID.
 */
namespace ServerLibrary.Packets
{
	public class PartyCreateConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public int PartyID;

		public PacketID ID
		{
			get { return PacketID.PartyCreateConfirm; }
		}

		public bool IsSuccess
		{
			get { return Result == ResultType.Success; }
		}

		public int MessageIndex
		{
			// Raw result code, where 0 means Success.
			get { return (int)Result; }
		}
	}
}

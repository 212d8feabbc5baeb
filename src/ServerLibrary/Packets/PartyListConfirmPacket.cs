/*
 * Reply listing parties with their member counts, plus a result code for success checks.
 */
namespace ServerLibrary.Packets
{
	public class PartyListConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public PartyInfoWithMemberCount[] PartyList;

		public PacketID ID
		{
			get { return PacketID.PartyListConfirm; }
		}

		public bool IsSuccess
		{
			get { return Result == ResultType.Success; }
		}

		public int MessageIndex
		{
			// Raw result code, 0 on Success.
			get { return (int)Result; }
		}
	}
}

/*
 * Reply carrying new mailbox entries and purchase attend infos, plus a result code for success
 * checks.
 */
namespace ServerLibrary.Packets
{
	public class NewMailConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public MailBoxInfo[] MailBoxInfos;
		public AuthorizeConfirmPacket.AttendInfo[] PurchaseAttendInfos;

		public PacketID ID
		{
			get { return PacketID.NewMailConfirm; }
		}

		public bool IsSuccess
		{
			get { return Result == ResultType.Success; }
		}

		public int MessageIndex
		{
			// Returns the raw result code, which is 0 on Success.
			get { return (int)Result; }
		}
	}
}

/*
 * Reply to a coupon registration carrying a result code, a FailMsg text and MailBoxInfo entries.
 */
namespace ServerLibrary.Packets
{
	public class CouponRegisterConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public string FailMsg;
		public MailBoxInfo[] MailBoxInfos;

		public PacketID ID
		{
			get { return PacketID.CouponRegisterConfirm; }
		}

		/// <summary>
		/// Success only when Result is 0; MessageIndex returns that same integer.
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

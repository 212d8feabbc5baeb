/*
 * Answer to a mileage reward claim, carrying MileagePoint and MileageRewardStep along with
 * MailBoxInfo entries.
 */
namespace ServerLibrary.Packets
{
	public class MileageRewardConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public int MileagePoint;
		public int MileageRewardStep;
		public MailBoxInfo[] MailBoxInfos;

		public PacketID ID
		{
			get { return PacketID.MileageRewardConfirm; }
		}

		/// <summary>
		/// Succeeds only for Result 0; MessageIndex returns the same number as an int.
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

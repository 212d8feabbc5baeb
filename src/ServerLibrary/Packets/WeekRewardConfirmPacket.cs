/*
 * Reply to a week reward claim with gem, gold, honor points and mail box infos. Only result 0
 * means success, and MessageIndex returns the code.
 */
namespace ServerLibrary.Packets
{
	public class WeekRewardConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public Gem Gem;
		public Gold Gold;
		public int HonorPoint;
		public MailBoxInfo[] MailBoxInfos;

		public PacketID ID
		{
			get { return PacketID.WeekRewardConfirm; }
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

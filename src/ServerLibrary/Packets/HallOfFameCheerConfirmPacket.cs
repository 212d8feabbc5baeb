/*
 * Result with Rank, CheerCount and a MailBoxInfo array for HallOfFameCheerConfirm. Only code 0 is
 * success, and MessageIndex returns the raw code.
 */
namespace ServerLibrary.Packets
{
	public class HallOfFameCheerConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public int Rank;
		public int CheerCount;
		public MailBoxInfo[] MailBoxInfos;

		public PacketID ID
		{
			get { return PacketID.HallOfFameCheerConfirm; }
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

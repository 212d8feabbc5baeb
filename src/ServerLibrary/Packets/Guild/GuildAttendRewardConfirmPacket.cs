/*
 * Holds a result code and a MailBoxInfo array for GuildAttendRewardConfirm. Code 0 means success,
 * and any other value reaches MessageIndex unchanged.
 */
namespace ServerLibrary.Packets.Guild
{
	public class GuildAttendRewardConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public MailBoxInfo[] MailBoxInfos;

		public PacketID ID
		{
			get { return PacketID.GuildAttendRewardConfirm; }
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

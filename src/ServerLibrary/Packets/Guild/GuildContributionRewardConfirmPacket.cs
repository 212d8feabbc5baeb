/*
 * Holds a result code, a RewardID and a MailBoxInfo array for GuildContributionRewardConfirm. Only
 * code 0 counts as success, and MessageIndex exposes the raw code, so an undeclared 7 yields 7.
 */
namespace ServerLibrary.Packets.Guild
{
	public class GuildContributionRewardConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public int RewardID;
		public MailBoxInfo[] MailBoxInfos;

		public PacketID ID
		{
			get { return PacketID.GuildContributionRewardConfirm; }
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

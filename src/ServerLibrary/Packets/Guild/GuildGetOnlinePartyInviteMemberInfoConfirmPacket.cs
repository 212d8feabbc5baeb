/*
 * Holds a result code and a UserInfo array for GuildGetOnlinePartyInviteMemberInfoConfirm. Code 0
 * alone means success, and MessageIndex returns the raw code even when ResultType has no name for
 * it.
 */
namespace ServerLibrary.Packets.Guild
{
	public class GuildGetOnlinePartyInviteMemberInfoConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public UserInfo[] UserInfos;

		public PacketID ID
		{
			get { return PacketID.GuildGetOnlinePartyInviteMemberInfoConfirm; }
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

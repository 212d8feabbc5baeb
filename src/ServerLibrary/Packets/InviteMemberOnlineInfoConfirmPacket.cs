/*
 * Reply tagged InviteMemberOnlineInfoConfirm that returns a result code, friend infos, guild
 * member infos taken from the Guild namespace, and a Reflush flag.
 */
using ServerLibrary.Packets.Guild;

namespace ServerLibrary.Packets
{
	public class InviteMemberOnlineInfoConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public FriendInfo[] FriendInfos;
		public GuildMemberInfo[] GuildMemeberInfos;
		public bool Reflush;

		public PacketID ID
		{
			get { return PacketID.InviteMemberOnlineInfoConfirm; }
		}

		/// <summary>
		/// A zero Result is success, and MessageIndex carries the code.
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

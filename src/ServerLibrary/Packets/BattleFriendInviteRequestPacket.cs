/*
 * Request to invite a user to battle, with flags for a guild member or an AI.
 */
namespace ServerLibrary.Packets
{
	public class BattleFriendInviteRequestPacket : AbstractRequestPacket, IPacket
	{
		public UserID InviteUserID;
		public bool IsGuildMember;
		public bool IsAI;

		public PacketID ID
		{
			get { return PacketID.BattleFriendInviteRequest; }
		}
	}
}

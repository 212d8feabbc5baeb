/*
 * Request naming, by UserID, the invitee whose invite should be cancelled.
 */
namespace ServerLibrary.Packets
{
	public class FriendCancelInviteRequestPacket : AbstractRequestPacket, IPacket
	{
		public UserID InviteeUserID;

		public PacketID ID
		{
			get { return PacketID.FriendCancelInviteRequest; }
		}
	}
}

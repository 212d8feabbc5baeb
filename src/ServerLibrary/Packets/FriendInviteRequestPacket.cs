/*
 * Request naming, by UserID, the user to invite as a friend.
 */
namespace ServerLibrary.Packets
{
	public class FriendInviteRequestPacket : AbstractRequestPacket, IPacket
	{
		public UserID InviteUserID;

		public PacketID ID
		{
			get { return PacketID.FriendInviteRequest; }
		}
	}
}

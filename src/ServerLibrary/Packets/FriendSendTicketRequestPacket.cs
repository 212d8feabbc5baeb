/*
 * Request naming, by UserID, the friend to send a ticket to.
 */
namespace ServerLibrary.Packets
{
	public class FriendSendTicketRequestPacket : AbstractRequestPacket, IPacket
	{
		public UserID FriendUserID;

		public PacketID ID
		{
			get { return PacketID.FriendSendTicketRequest; }
		}
	}
}

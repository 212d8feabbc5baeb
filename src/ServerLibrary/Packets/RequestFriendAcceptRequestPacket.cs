/*
 * Request naming one user ID to accept.
 */
namespace ServerLibrary.Packets
{
	public class RequestFriendAcceptRequestPacket : AbstractRequestPacket, IPacket
	{
		public UserID AcceptUserID;

		public PacketID ID
		{
			get { return PacketID.RequestFriendAcceptRequest; }
		}
	}
}

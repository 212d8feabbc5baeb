/*
 * Request naming one user ID to cancel.
 */
namespace ServerLibrary.Packets
{
	public class RequestFriendCancelRequestPacket : AbstractRequestPacket, IPacket
	{
		public UserID CancelUserID;

		public PacketID ID
		{
			get { return PacketID.RequestFriendCancelRequest; }
		}
	}
}

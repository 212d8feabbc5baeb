/*
 * Request naming the friend to remove by UserID.
 */
namespace ServerLibrary.Packets
{
	public class FriendDeleteRequestPacket : AbstractRequestPacket, IPacket
	{
		public UserID DeleteUserID;

		public PacketID ID
		{
			get { return PacketID.FriendDeleteRequest; }
		}
	}
}

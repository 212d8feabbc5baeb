/*
 * Request with no fields, identified only by PacketID.FriendOnlineInfoRequest.
 */
namespace ServerLibrary.Packets
{
	public class FriendOnlineInfoRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.FriendOnlineInfoRequest; }
		}
	}
}

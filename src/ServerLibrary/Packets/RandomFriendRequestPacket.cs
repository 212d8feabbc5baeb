/*
 * Request with no fields, identified only by RandomFriendRequest.
 */
namespace ServerLibrary.Packets
{
	public class RandomFriendRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.RandomFriendRequest; }
		}
	}
}

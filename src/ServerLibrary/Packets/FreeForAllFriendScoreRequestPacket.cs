/*
 * Request with no fields, identified only by PacketID.FreeForAllFriendScoreRequest.
 */
namespace ServerLibrary.Packets
{
	public class FreeForAllFriendScoreRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.FreeForAllFriendScoreRequest; }
		}
	}
}

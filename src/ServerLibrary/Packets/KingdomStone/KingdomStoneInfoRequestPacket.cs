/*
 * Empty request tagged KingdomStoneInfoRequest; only its type and ID are sent.
 */
namespace ServerLibrary.Packets.KingdomStone
{
	public class KingdomStoneInfoRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.KingdomStoneInfoRequest; }
		}
	}
}

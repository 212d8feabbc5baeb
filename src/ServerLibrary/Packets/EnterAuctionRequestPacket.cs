/*
 * Request with no fields, identified only by PacketID.EnterAuctionRequest.
 */
namespace ServerLibrary.Packets
{
	public class EnterAuctionRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.EnterAuctionRequest; }
		}
	}
}

/*
 * Empty request tagged LeaveAuctionRequest; only its type and ID are sent.
 */
namespace ServerLibrary.Packets
{
	public class LeaveAuctionRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.LeaveAuctionRequest; }
		}
	}
}

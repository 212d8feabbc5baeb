/*
 * Request with no fields, identified only by RoyalRankUpRequest.
 */
namespace ServerLibrary.Packets
{
	public class RoyalRankUpRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.RoyalRankUpRequest; }
		}
	}
}

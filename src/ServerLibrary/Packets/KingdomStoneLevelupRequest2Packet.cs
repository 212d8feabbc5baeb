/*
 * Request tagged KingdomStoneLevelupRequest2 with a stone ID, material stack items and an integer
 * client request ID.
 */
namespace ServerLibrary.Packets
{
	public class KingdomStoneLevelupRequest2Packet : AbstractRequestPacket, IPacket
	{
		public int _KingdomStoneID;
		public StackInventoryItem[] _StackInventoryItem;
		public int _ClientRequestID;

		public PacketID ID
		{
			get { return PacketID.KingdomStoneLevelupRequest2; }
		}
	}
}

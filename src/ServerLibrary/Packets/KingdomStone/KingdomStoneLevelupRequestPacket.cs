/*
 * Request tagged KingdomStoneLevelupRequest that names a stone ID and the stack items to use as
 * materials.
 */
namespace ServerLibrary.Packets.KingdomStone
{
	public class KingdomStoneLevelupRequestPacket : AbstractRequestPacket, IPacket
	{
		public int KingdomStoneID;
		public StackInventoryItem[] Materials;

		public PacketID ID
		{
			get { return PacketID.KingdomStoneLevelupRequest; }
		}
	}
}

/*
 * Request tagged InventoryExpansionRequest that names which ExpansionType to expand.
 */
namespace ServerLibrary.Packets
{
	public class InventoryExpansionRequestPacket : AbstractRequestPacket, IPacket
	{
		public ExpansionType ExpansionType;

		public PacketID ID
		{
			get { return PacketID.InventoryExpansionRequest; }
		}
	}
}

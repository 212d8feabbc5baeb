/*
 * Empty request tagged InventoryRequest; only its type and ID are sent.
 */
namespace ServerLibrary.Packets
{
	public class InventoryRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.InventoryRequest; }
		}
	}
}

/*
 * Requests an expansion of the treasure box open slots. It has no fields.
 */
namespace ServerLibrary.Packets
{
	public class TreasureBoxOpenSlotExpansionRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.TreasureBoxOpenSlotExpansionRequest; }
		}
	}
}

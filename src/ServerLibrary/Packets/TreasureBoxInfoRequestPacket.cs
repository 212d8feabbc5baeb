/*
 * Requests the treasure box state. It has no fields.
 */
namespace ServerLibrary.Packets
{
	public class TreasureBoxInfoRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.TreasureBoxInfoRequest; }
		}
	}
}

/*
 * Request with no fields, identified only by its PartyDelRequest ID.
 */
namespace ServerLibrary.Packets
{
	public class PartyDelRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.PartyDelRequest; }
		}
	}
}

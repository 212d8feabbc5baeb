/*
 * Request with no fields, identified only by PartyListRequest.
 */
namespace ServerLibrary.Packets
{
	public class PartyListRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.PartyListRequest; }
		}
	}
}

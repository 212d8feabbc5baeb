/*
 * Request to create a party with a name and a PartyOption.
 */
namespace ServerLibrary.Packets
{
	public class PartyCreateRequestPacket : AbstractRequestPacket, IPacket
	{
		public string PartyName;
		public PartyOption PartyOption;

		public PacketID ID
		{
			get { return PacketID.PartyCreateRequest; }
		}
	}
}

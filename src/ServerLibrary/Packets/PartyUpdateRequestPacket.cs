/*
 * Request to change a party's name and PartyOption.
 */
namespace ServerLibrary.Packets
{
	public class PartyUpdateRequestPacket : AbstractRequestPacket, IPacket
	{
		public string PartyName;
		public PartyOption PartyOption;

		public PacketID ID
		{
			get { return PacketID.PartyUpdateRequest; }
		}
	}
}

/*
 * Request naming one UserID under PartyMemberBanishRequest.
 */
namespace ServerLibrary.Packets
{
	public class PartyMemberBanishRequestPacket : AbstractRequestPacket, IPacket
	{
		public UserID UserID;

		public PacketID ID
		{
			get { return PacketID.PartyMemberBanishRequest; }
		}
	}
}

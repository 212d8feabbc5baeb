/*
 * Public join request naming the party by owner ID and party ID.
 */
namespace ServerLibrary.Packets
{
	public class PartyPublicJoinRequestPacket : AbstractRequestPacket, IPacket
	{
		public UserID OwnerID;
		public int PartyID;

		public PacketID ID
		{
			get { return PacketID.PartyPublicJoinRequest; }
		}
	}
}

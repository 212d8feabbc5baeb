/*
 * Join request that names the party by owner ID and party ID, plus an accept flag.
 */
namespace ServerLibrary.Packets
{
	public class PartyJoinRequestPacket : AbstractRequestPacket, IPacket
	{
		public UserID OwnerID;
		public int PartyID;
		public bool IsAccept;

		public PacketID ID
		{
			get { return PacketID.PartyJoinRequest; }
		}
	}
}

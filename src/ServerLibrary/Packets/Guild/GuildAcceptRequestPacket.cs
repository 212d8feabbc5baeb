/*
 * Request carrying one UserID, tagged PacketID.GuildAcceptRequest; it has no other fields.
 */
namespace ServerLibrary.Packets.Guild
{
	public class GuildAcceptRequestPacket : AbstractRequestPacket, IPacket
	{
		public UserID UserID;

		public PacketID ID
		{
			get { return PacketID.GuildAcceptRequest; }
		}
	}
}

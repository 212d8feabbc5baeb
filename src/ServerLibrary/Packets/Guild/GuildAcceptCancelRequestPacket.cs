/*
 * Request carrying a single UserID, tagged PacketID.GuildAcceptCancelRequest; it adds no other
 * fields.
 */
namespace ServerLibrary.Packets.Guild
{
	public class GuildAcceptCancelRequestPacket : AbstractRequestPacket, IPacket
	{
		public UserID UserID;

		public PacketID ID
		{
			get { return PacketID.GuildAcceptCancelRequest; }
		}
	}
}

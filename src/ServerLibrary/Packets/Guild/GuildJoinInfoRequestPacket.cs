/*
 * Declares no fields of its own; ID always returns PacketID.GuildJoinInfoRequest.
 */
namespace ServerLibrary.Packets.Guild
{
	public class GuildJoinInfoRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.GuildJoinInfoRequest; }
		}
	}
}

/*
 * Request carrying one GuildID, tagged PacketID.GuildJoinRequest.
 */
namespace ServerLibrary.Packets.Guild
{
	public class GuildJoinRequestPacket : AbstractRequestPacket, IPacket
	{
		public GuildID GuildID;

		public PacketID ID
		{
			get { return PacketID.GuildJoinRequest; }
		}
	}
}

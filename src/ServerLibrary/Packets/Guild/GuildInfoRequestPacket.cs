/*
 * Request carrying a GuildID and an IsAttend flag, tagged PacketID.GuildInfoRequest.
 */
namespace ServerLibrary.Packets.Guild
{
	public class GuildInfoRequestPacket : AbstractRequestPacket, IPacket
	{
		public GuildID GuildID;
		public bool IsAttend;

		public PacketID ID
		{
			get { return PacketID.GuildInfoRequest; }
		}
	}
}

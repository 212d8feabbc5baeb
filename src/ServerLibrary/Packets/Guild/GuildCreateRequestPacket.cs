/*
 * Request carrying a guild name and a GuildProveMethod, tagged PacketID.GuildCreateRequest.
 */
namespace ServerLibrary.Packets.Guild
{
	public class GuildCreateRequestPacket : AbstractRequestPacket, IPacket
	{
		public string GuildName;
		public GuildProveMethod GuildProveMethod;

		public PacketID ID
		{
			get { return PacketID.GuildCreateRequest; }
		}
	}
}

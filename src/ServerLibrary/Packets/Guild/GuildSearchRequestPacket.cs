/*
 * Request carrying one guild name, tagged PacketID.GuildSearchRequest.
 */
namespace ServerLibrary.Packets.Guild
{
	public class GuildSearchRequestPacket : AbstractRequestPacket, IPacket
	{
		public string GuildName;

		public PacketID ID
		{
			get { return PacketID.GuildSearchRequest; }
		}
	}
}

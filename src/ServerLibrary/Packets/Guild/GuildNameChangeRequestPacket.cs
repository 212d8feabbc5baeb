/*
 * Request carrying one guild name, tagged PacketID.GuildNameChangeRequest.
 */
namespace ServerLibrary.Packets.Guild
{
	public class GuildNameChangeRequestPacket : AbstractRequestPacket, IPacket
	{
		public string GuildName;

		public PacketID ID
		{
			get { return PacketID.GuildNameChangeRequest; }
		}
	}
}

/*
 * Request carrying a single GuildProveMethod value, tagged PacketID.GuildProveMethodChangeRequest.
 */
namespace ServerLibrary.Packets.Guild
{
	public class GuildProveMethodChangeRequestPacket : AbstractRequestPacket, IPacket
	{
		public GuildProveMethod GuildProveMethod;

		public PacketID ID
		{
			get { return PacketID.GuildProveMethodChangeRequest; }
		}
	}
}

/*
 * Request carrying one Notify string, tagged PacketID.GuildNotifyChangeRequest.
 */
namespace ServerLibrary.Packets.Guild
{
	public class GuildNotifyChangeRequestPacket : AbstractRequestPacket, IPacket
	{
		public string Notify;

		public PacketID ID
		{
			get { return PacketID.GuildNotifyChangeRequest; }
		}
	}
}

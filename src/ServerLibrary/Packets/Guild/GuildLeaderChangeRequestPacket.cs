/*
 * Request carrying one UserID, tagged PacketID.GuildLeaderChangeRequest.
 */
namespace ServerLibrary.Packets.Guild
{
	public class GuildLeaderChangeRequestPacket : AbstractRequestPacket, IPacket
	{
		public UserID UserID;

		public PacketID ID
		{
			get { return PacketID.GuildLeaderChangeRequest; }
		}
	}
}

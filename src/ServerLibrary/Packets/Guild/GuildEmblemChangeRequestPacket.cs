/*
 * Request pairing a UserID with a full GuildEmblemInfo, tagged PacketID.GuildEmblemChangeRequest.
 */
namespace ServerLibrary.Packets.Guild
{
	public class GuildEmblemChangeRequestPacket : AbstractRequestPacket, IPacket
	{
		public UserID UserID;
		public GuildEmblemInfo GuildEmblemInfo;

		public PacketID ID
		{
			get { return PacketID.GuildEmblemChangeRequest; }
		}
	}
}

/*
 * Request carrying one GuildID, tagged PacketID.GuildJoinCancelRequest.
 */
namespace ServerLibrary.Packets.Guild
{
	public class GuildJoinCancelRequestPacket : AbstractRequestPacket, IPacket
	{
		public GuildID GuildID;

		public PacketID ID
		{
			get { return PacketID.GuildJoinCancelRequest; }
		}
	}
}

/*
 * Request carrying one Recommend string, tagged PacketID.GuildRecommendChangeRequest.
 */
namespace ServerLibrary.Packets.Guild
{
	public class GuildRecommendChangeRequestPacket : AbstractRequestPacket, IPacket
	{
		public string Recommend;

		public PacketID ID
		{
			get { return PacketID.GuildRecommendChangeRequest; }
		}
	}
}

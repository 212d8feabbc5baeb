/*
 * Request with no fields, identified only by RankingLeagueInfoRequest.
 */
namespace ServerLibrary.Packets
{
	public class RankingLeagueInfoRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.RankingLeagueInfoRequest; }
		}
	}
}

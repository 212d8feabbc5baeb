/*
 * Request tagged LastWeekRankRequest that selects which RankType to fetch.
 */
namespace ServerLibrary.Packets
{
	public class LastWeekRankRequestPacket : AbstractRequestPacket, IPacket
	{
		public RankType RankType;

		public PacketID ID
		{
			get { return PacketID.LastWeekRankRequest; }
		}
	}
}

/*
 * League start request with a map ID and a UseGem flag.
 */
namespace ServerLibrary.Packets
{
	public class RankingLeagueStartRequestPacket : AbstractRequestPacket, IPacket
	{
		public MapID MapID;
		public bool UseGem;

		public PacketID ID
		{
			get { return PacketID.RankingLeagueStartRequest; }
		}
	}
}

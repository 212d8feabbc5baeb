/*
 * Empty request tagged RankingLeagueFriendScoreRequest; only its type and ID are sent.
 */
namespace ServerLibrary.Packets.InfinityTower
{
	public class RankingLeagueFriendScoreRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.RankingLeagueFriendScoreRequest; }
		}
	}
}

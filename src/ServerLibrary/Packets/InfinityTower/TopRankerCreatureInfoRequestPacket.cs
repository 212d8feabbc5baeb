/*
 * Request tagged TopRankerCreatureInfoRequest that selects one creature by rank type, user ID and
 * class ID.
 */
namespace ServerLibrary.Packets.InfinityTower
{
	public class TopRankerCreatureInfoRequestPacket : AbstractRequestPacket, IPacket
	{
		public RankType RankType;
		public UserID UserID;
		public ClassID ClassID;

		public PacketID ID
		{
			get { return PacketID.TopRankerCreatureInfoRequest; }
		}
	}
}

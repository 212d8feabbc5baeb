/*
 * Request with no fields, identified only by its packet ID.
 */
namespace ServerLibrary.Packets
{
	public class RankingDefenceModeFriendScoreRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.RankingDefenceModeFriendScoreRequest; }
		}
	}
}

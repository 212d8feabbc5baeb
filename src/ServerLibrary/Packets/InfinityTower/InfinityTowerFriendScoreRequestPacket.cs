/*
 * Empty request tagged InfinityTowerFriendScoreRequest; only its type and ID are sent.
 */
namespace ServerLibrary.Packets.InfinityTower
{
	public class InfinityTowerFriendScoreRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.InfinityTowerFriendScoreRequest; }
		}
	}
}

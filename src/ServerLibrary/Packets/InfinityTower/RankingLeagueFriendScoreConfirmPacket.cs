/*
 * Reply tagged RankingLeagueFriendScoreConfirm with a success flag and friends' entries. Those
 * entries are AsyncRankerInfo, unlike the RankerInfo entries of the tower variant.
 */
namespace ServerLibrary.Packets.InfinityTower
{
	public class RankingLeagueFriendScoreConfirmPacket : IPacket
	{
		public bool Success;
		public AsyncRankerInfo[] FriendRankerInfos;

		public PacketID ID
		{
			get { return PacketID.RankingLeagueFriendScoreConfirm; }
		}
	}
}

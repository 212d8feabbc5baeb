/*
 * Reply tagged InfinityTowerFriendScoreConfirm that holds a success flag and an array of friends'
 * RankerInfo entries.
 */
namespace ServerLibrary.Packets.InfinityTower
{
	public class InfinityTowerFriendScoreConfirmPacket : IPacket
	{
		public bool Success;
		public RankerInfo[] FriendRankerInfos;

		public PacketID ID
		{
			get { return PacketID.InfinityTowerFriendScoreConfirm; }
		}
	}
}

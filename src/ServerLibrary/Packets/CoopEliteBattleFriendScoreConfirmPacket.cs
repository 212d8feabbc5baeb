/*
 * Reply carrying a Success flag and an array of EliteRaidRankerInfo entries for friends.
 */
namespace ServerLibrary.Packets
{
	public class CoopEliteBattleFriendScoreConfirmPacket : IPacket
	{
		public bool Success;
		public EliteRaidRankerInfo[] FriendRankerInfos;

		public PacketID ID
		{
			get { return PacketID.CoopEliteBattleFriendScoreConfirm; }
		}
	}
}

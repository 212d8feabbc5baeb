/*
 * Reply with a Success flag and an array of FreeForAllRankerInfo entries for friends.
 */
namespace ServerLibrary.Packets
{
	public class FreeForAllFriendScoreConfirmPacket : IPacket
	{
		public bool Success;
		public FreeForAllRankerInfo[] Rankers;

		public PacketID ID
		{
			get { return PacketID.FreeForAllFriendScoreConfirm; }
		}
	}
}

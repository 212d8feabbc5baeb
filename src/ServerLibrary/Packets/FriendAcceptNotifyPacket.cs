/*
 * Notice carrying the FriendInfo of an accepted friend.
 */
namespace ServerLibrary.Packets
{
	public class FriendAcceptNotifyPacket : IPacket
	{
		public FriendInfo FriendInfo;

		public PacketID ID
		{
			get { return PacketID.FriendAcceptNotify; }
		}
	}
}

/*
 * Notice giving the UserID of a friend who was removed.
 */
namespace ServerLibrary.Packets
{
	public class FriendDeletedNotifyPacket : IPacket
	{
		public UserID FriendUserID;

		public PacketID ID
		{
			get { return PacketID.FriendDeletedNotify; }
		}
	}
}

/*
 * Notice carrying the FriendInfo attached to a friend invite.
 */
namespace ServerLibrary.Packets
{
	public class FriendInviteNotifyPacket : IPacket
	{
		public FriendInfo FriendInfo;

		public PacketID ID
		{
			get { return PacketID.FriendInviteNotify; }
		}
	}
}

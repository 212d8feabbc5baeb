/*
 * Notice naming a UserID with an IsSentInvite flag for a cancelled friend invite.
 */
namespace ServerLibrary.Packets
{
	public class FriendInviteCanceledNotifyPacket : IPacket
	{
		public UserID TargetUserID;
		public bool IsSentInvite;

		public PacketID ID
		{
			get { return PacketID.FriendInviteCanceledNotify; }
		}
	}
}

/*
 * Packet cancelling a battle invitation, naming the village server, user id, user name and
 * creature name.
 */
namespace ServerLibrary.Packets
{
	public class BattleFriendInviteCancelPacket : IPacket
	{
		public int VillageServerID;
		public UserID UserID;
		public string UserName;
		public string CreatureName;

		public PacketID ID
		{
			get { return PacketID.BattleFriendInviteCancel; }
		}
	}
}

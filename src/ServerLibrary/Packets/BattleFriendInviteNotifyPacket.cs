/*
 * Notice of a battle invitation with its room, map, user, user and creature names, and village
 * server.
 */
namespace ServerLibrary.Packets
{
	public class BattleFriendInviteNotifyPacket : IPacket
	{
		public int RoomID;
		public MapID MapID;
		public UserID UserID;
		public string UserName;
		public string CreatureName;
		public int VillageServerID;

		public PacketID ID
		{
			get { return PacketID.BattleFriendInviteNotify; }
		}
	}
}

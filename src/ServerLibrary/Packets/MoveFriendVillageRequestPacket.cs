/*
 * Asks to move to the village of FriendUserID.
 */
namespace ServerLibrary.Packets
{
	public class MoveFriendVillageRequestPacket : AbstractRequestPacket, IPacket
	{
		public UserID FriendUserID;

		public MoveFriendVillageRequestPacket(UserID friendUserID)
		{
			FriendUserID = friendUserID;
		}

		/// <summary>
		/// Leaves FriendUserID at its default value until it is assigned.
		/// </summary>
		public MoveFriendVillageRequestPacket()
		{
		}

		public PacketID ID
		{
			get { return PacketID.MoveFriendVillageRequest; }
		}
	}
}

/*
 * Reply to a user name search, with a success flag and the matching users as FriendInfo entries.
 */
namespace ServerLibrary.Packets
{
	public class SearchUserNameConfirmPacket : IPacket
	{
		public bool Success;
		public FriendInfo[] ToFriendInfos;

		public PacketID ID
		{
			get { return PacketID.SearchUserNameConfirm; }
		}
	}
}

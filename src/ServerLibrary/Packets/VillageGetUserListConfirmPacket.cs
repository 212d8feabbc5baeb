/*
 * Reply listing the village's users as UserInfo entries.
 */
namespace ServerLibrary.Packets
{
	public class VillageGetUserListConfirmPacket : IPacket
	{
		public UserInfo[] UserInfos;

		public PacketID ID
		{
			get { return PacketID.VillageGetUserListConfirm; }
		}
	}
}

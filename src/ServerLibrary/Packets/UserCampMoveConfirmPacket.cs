/*
 * Reply to a camp move request: a success flag and the characters shown.
 */
namespace ServerLibrary.Packets
{
	public class UserCampMoveConfirmPacket : IPacket
	{
		public bool Success;
		public CreatureInfo[] CreatureInfos;

		public PacketID ID
		{
			get { return PacketID.UserCampMoveConfirm; }
		}
	}
}

/*
 * Requests removal of the skill lock UnlockID.
 */
namespace ServerLibrary.Packets
{
	public class SkillLockRemoveRequestPacket : AbstractRequestPacket, IPacket
	{
		public int UnlockID;

		public PacketID ID
		{
			get { return PacketID.SkillLockRemoveRequest; }
		}
	}
}

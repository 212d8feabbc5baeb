/*
 * Reply to a skill growth request, with its result, the skill growth table ID and the skill points
 * that remain.
 */
namespace ServerLibrary.Packets
{
	public class SkillGrownConfirmPacket : IPacket
	{
		public SkillGrownResult Result;
		public int SkillGrownTableID;
		public int RemainSP;

		public PacketID ID
		{
			get { return PacketID.SkillGrownConfirm; }
		}
	}
}

/*
 * Requests a skill mastery reset on the single tab TabIndex, using the given SkillInitType.
 */
namespace ServerLibrary.Packets
{
	public class SkillMasteryInitRequestPacket : AbstractRequestPacket, IPacket
	{
		public SkillInitType SkillInitType;
		public int TabIndex;

		public PacketID ID
		{
			get { return PacketID.SkillMasteryInitRequest; }
		}
	}
}

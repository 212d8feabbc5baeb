/*
 * Requests that four skill mastery IDs be registered on tab TabIndex. The IDs are sent as four
 * separate fields, not as an array.
 */
namespace ServerLibrary.Packets
{
	public class SkillMasteryRegistRequestPacket : AbstractRequestPacket, IPacket
	{
		public int TabIndex;
		public int SkillMasteryID_0;
		public int SkillMasteryID_1;
		public int SkillMasteryID_2;
		public int SkillMasteryID_3;

		public PacketID ID
		{
			get { return PacketID.SkillMasteryRegistRequest; }
		}
	}
}

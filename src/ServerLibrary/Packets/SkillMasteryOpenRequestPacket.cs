/*
 * Requests that the given SkillMasteryType be opened.
 */
namespace ServerLibrary.Packets
{
	public class SkillMasteryOpenRequestPacket : AbstractRequestPacket, IPacket
	{
		public SkillMasteryType SkillMasteryType;

		public PacketID ID
		{
			get { return PacketID.SkillMasteryOpenRequest; }
		}
	}
}

/*
 * Requests a switch to the given SkillMasteryType.
 */
namespace ServerLibrary.Packets
{
	public class SkillMasteryTypeChangeRequestPacket : AbstractRequestPacket, IPacket
	{
		public SkillMasteryType SkillMasteryType;

		public PacketID ID
		{
			get { return PacketID.SkillMasteryTypeChangeRequest; }
		}
	}
}

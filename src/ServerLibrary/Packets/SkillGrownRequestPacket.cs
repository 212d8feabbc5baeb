/*
 * Requests growth of the skill given by SkillGrownTableID.
 */
namespace ServerLibrary.Packets
{
	public class SkillGrownRequestPacket : AbstractRequestPacket, IPacket
	{
		public int SkillGrownTableID;

		public PacketID ID
		{
			get { return PacketID.SkillGrownRequest; }
		}
	}
}

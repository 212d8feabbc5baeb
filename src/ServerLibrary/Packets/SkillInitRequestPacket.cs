/*
 * Requests a reset of type SkillInitType on the tabs listed in TabIndices.
 */
namespace ServerLibrary.Packets
{
	public class SkillInitRequestPacket : AbstractRequestPacket, IPacket
	{
		public SkillInitType SkillInitType;
		public int[] TabIndices;

		public PacketID ID
		{
			get { return PacketID.SkillInitRequest; }
		}
	}
}

/*
 * Request choosing a royal rank skill index, stored as an sbyte.
 */
namespace ServerLibrary.Packets
{
	public class RoyalRankSkillChangeRequestPacket : AbstractRequestPacket, IPacket
	{
		public sbyte RoyalRankSkillIndex;

		public PacketID ID
		{
			get { return PacketID.RoyalRankSkillChangeRequest; }
		}
	}
}

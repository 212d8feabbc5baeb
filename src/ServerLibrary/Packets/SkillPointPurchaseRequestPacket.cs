/*
 * Requests the purchase of SkillPoint skill points.
 */
namespace ServerLibrary.Packets
{
	public class SkillPointPurchaseRequestPacket : AbstractRequestPacket, IPacket
	{
		public int SkillPoint;

		public PacketID ID
		{
			get { return PacketID.SkillPointPurchaseRequest; }
		}
	}
}

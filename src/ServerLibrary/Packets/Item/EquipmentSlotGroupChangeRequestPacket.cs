/*
 * Request tagged EquipmentSlotGroupChangeRequest that carries the target group number as an int.
 */
namespace ServerLibrary.Packets.Item
{
	public class EquipmentSlotGroupChangeRequestPacket : AbstractRequestPacket, IPacket
	{
		public int TargetGroup;

		public PacketID ID
		{
			get { return PacketID.EquipmentSlotGroupChangeRequest; }
		}
	}
}

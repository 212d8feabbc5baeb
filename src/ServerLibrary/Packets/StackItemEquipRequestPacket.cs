/*
 * Requests that StackItemTableID be equipped into the stack item slot TargetSlotIndex.
 */
namespace ServerLibrary.Packets
{
	public class StackItemEquipRequestPacket : AbstractRequestPacket, IPacket
	{
		public StackItemEquipSlotIndex TargetSlotIndex;
		public StackItemTableID StackItemTableID;

		public PacketID ID
		{
			get { return PacketID.StackItemEquipRequest; }
		}
	}
}

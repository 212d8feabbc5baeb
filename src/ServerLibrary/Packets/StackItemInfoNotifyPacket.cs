/*
 * Notification listing stack inventory items with their counts.
 */
namespace ServerLibrary.Packets
{
	public class StackItemInfoNotifyPacket : IPacket
	{
		public StackInventoryItem[] StackInventoryItems;

		public PacketID ID
		{
			get { return PacketID.StackItemInfoNotify; }
		}
	}
}

/*
 * Reply with the shared storage contents, split into regular items and stack items, plus a success
 * flag.
 */
namespace ServerLibrary.Packets.SharedStorage
{
	public class SharedStorageInfoConfirmPacket : IPacket
	{
		public bool Success;
		public InventoryItem[] InventoryItems;
		public StackInventoryItem[] StackInventoryItems;

		public PacketID ID
		{
			get { return PacketID.SharedStorageInfoConfirm; }
		}
	}
}

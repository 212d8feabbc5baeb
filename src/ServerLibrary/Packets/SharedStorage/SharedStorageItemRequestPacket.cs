/*
 * Requests a shared storage action on the item ItemID for the given SharedStorageType.
 */
namespace ServerLibrary.Packets.SharedStorage
{
	public class SharedStorageItemRequestPacket : AbstractRequestPacket, IPacket
	{
		public SharedStorageType SharedStorageType;
		public ItemID ItemID;

		public PacketID ID
		{
			get { return PacketID.SharedStorageItemRequest; }
		}
	}
}

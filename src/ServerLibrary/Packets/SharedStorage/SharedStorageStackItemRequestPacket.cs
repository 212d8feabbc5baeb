/*
 * Requests a shared storage action on StackCount units of one stack item, for the given
 * SharedStorageType.
 */
namespace ServerLibrary.Packets.SharedStorage
{
	public class SharedStorageStackItemRequestPacket : AbstractRequestPacket, IPacket
	{
		public SharedStorageType SharedStorageType;
		public StackItemTableID StackItemTableID;
		public int StackCount;

		public PacketID ID
		{
			get { return PacketID.SharedStorageStackItemRequest; }
		}
	}
}

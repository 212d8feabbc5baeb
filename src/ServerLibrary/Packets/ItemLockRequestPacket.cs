/*
 * Request tagged ItemLockRequest that sets one item's lock flag to the value of ItemLock.
 */
namespace ServerLibrary.Packets
{
	public class ItemLockRequestPacket : AbstractRequestPacket, IPacket
	{
		public ItemID ItemID;
		public bool ItemLock;

		public PacketID ID
		{
			get { return PacketID.ItemLockRequest; }
		}
	}
}

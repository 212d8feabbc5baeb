/*
 * Request naming the item by PicUpItemID, a PickUpCount, and a TriggerEventID.
 */
namespace ServerLibrary.Packets
{
	public class ExplorationPickUpItemRequestPacket : AbstractRequestPacket, IPacket
	{
		public int PicUpItemID;
		public int PickUpCount;
		public int TriggerEventID;

		public PacketID ID
		{
			get { return PacketID.ExplorationPickUpItemRequest; }
		}
	}
}

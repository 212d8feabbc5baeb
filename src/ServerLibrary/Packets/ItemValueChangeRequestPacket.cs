/*
 * Request tagged ItemValueChangeRequest that names an item and a stack table item and says whether
 * gems are used.
 */
namespace ServerLibrary.Packets
{
	public class ItemValueChangeRequestPacket : AbstractRequestPacket, IPacket
	{
		public ItemID ItemID;
		public StackItemTableID StackItemTableID;
		public bool UseGem;

		public PacketID ID
		{
			get { return PacketID.ItemValueChangeRequest; }
		}
	}
}

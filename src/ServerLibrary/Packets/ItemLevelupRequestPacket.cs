/*
 * Request tagged ItemLevelupRequest that names a target item, two material stack table IDs and a
 * PreventStackID stack table ID.
 */
namespace ServerLibrary.Packets
{
	public class ItemLevelupRequestPacket : AbstractRequestPacket, IPacket
	{
		public ItemID TargetItemID;
		public StackItemTableID MaterialID_0;
		public StackItemTableID MaterialID_1;
		public StackItemTableID PreventStackID;

		public PacketID ID
		{
			get { return PacketID.ItemLevelupRequest; }
		}
	}
}

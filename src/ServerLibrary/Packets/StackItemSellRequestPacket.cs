/*
 * Requests the sale of the stack items in StackItemTableIDs, with StackCount and StackItemSellType
 * describing the sale.
 */
namespace ServerLibrary.Packets
{
	public class StackItemSellRequestPacket : AbstractRequestPacket, IPacket
	{
		public StackItemSellType StackItemSellType;
		public StackItemTableID[] StackItemTableIDs;
		public int StackCount;

		public PacketID ID
		{
			get { return PacketID.StackItemSellRequest; }
		}
	}
}

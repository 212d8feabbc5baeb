/*
 * Requests the use of the buff stack item StackItemTableID.
 */
namespace ServerLibrary.Packets
{
	public class UseBuffItemRequestPacket : AbstractRequestPacket, IPacket
	{
		public StackItemTableID StackItemTableID;

		public PacketID ID
		{
			get { return PacketID.UseBuffItemRequest; }
		}
	}
}

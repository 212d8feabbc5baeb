/*
 * Requests that the stack item StackItemTableID be set into socket AppendPos of the item ItemID.
 */
namespace ServerLibrary.Packets
{
	public class SocketItemAppendRequestPacket : AbstractRequestPacket, IPacket
	{
		public ItemID ItemID;
		public int AppendPos;
		public StackItemTableID StackItemTableID;

		public PacketID ID
		{
			get { return PacketID.SocketItemAppendRequest; }
		}
	}
}

/*
 * Requests that the stack item StackItemTableID be placed at socket position AppendPos of the book
 * TargetBookID.
 */
namespace ServerLibrary.Packets
{
	public class SealedBookStoneAppendRequestPacket : AbstractRequestPacket, IPacket
	{
		public int TargetBookID;
		public int AppendPos;
		public StackItemTableID StackItemTableID;

		public PacketID ID
		{
			get { return PacketID.SealedBookStoneAppendRequest; }
		}
	}
}

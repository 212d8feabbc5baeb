/*
 * Request naming, by ItemID, the single item to disassemble.
 */
namespace ServerLibrary.Packets
{
	public class DisassembleRequestPacket : AbstractRequestPacket, IPacket
	{
		public ItemID ItemID;

		public PacketID ID
		{
			get { return PacketID.DisassembleRequest; }
		}
	}
}

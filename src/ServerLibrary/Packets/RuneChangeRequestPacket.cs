/*
 * Carries a rune change request from a source stack item to a target stack item, under the
 * RuneChangeRequest packet ID.
 */
namespace ServerLibrary.Packets
{
	public class RuneChangeRequestPacket : AbstractRequestPacket, IPacket
	{
		public StackItemTableID StackItemTableID;
		public StackItemTableID TargetStackItemTableID;

		public PacketID ID
		{
			get { return PacketID.RuneChangeRequest; }
		}
	}
}

/*
 * Requests an upgrade of the rune in StackItemTableID that uses up every stack item listed in
 * MaterialStackItemTableIDs.
 */
namespace ServerLibrary.Packets
{
	public class RuneUpgradeRequestPacket : AbstractRequestPacket, IPacket
	{
		public StackItemTableID StackItemTableID;
		public StackItemTableID[] MaterialStackItemTableIDs;

		public PacketID ID
		{
			get { return PacketID.RuneUpgradeRequest; }
		}
	}
}

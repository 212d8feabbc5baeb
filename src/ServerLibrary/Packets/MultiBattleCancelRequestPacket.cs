/*
 * Request to cancel a multi battle; it has no fields.
 */
namespace ServerLibrary.Packets
{
	public class MultiBattleCancelRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.MultiBattleCancelRequest; }
		}
	}
}

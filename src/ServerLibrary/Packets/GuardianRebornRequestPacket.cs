/*
 * Declares no fields of its own; ID always returns PacketID.GuardianRebornRequest.
 */
namespace ServerLibrary.Packets
{
	public class GuardianRebornRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.GuardianRebornRequest; }
		}
	}
}

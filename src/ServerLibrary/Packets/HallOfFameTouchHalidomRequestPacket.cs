/*
 * Declares no fields of its own; ID always returns PacketID.HallOfFameTouchHalidomRequest.
 */
namespace ServerLibrary.Packets
{
	public class HallOfFameTouchHalidomRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.HallOfFameTouchHalidomRequest; }
		}
	}
}

/*
 * Declares no fields of its own; ID always returns PacketID.HalidomAskActivateRequest.
 */
namespace ServerLibrary.Packets
{
	public class HalidomAskActivateRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.HalidomAskActivateRequest; }
		}
	}
}

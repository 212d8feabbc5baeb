/*
 * Request message tagged IAPEndRequest2 that carries only one integer client request ID.
 */
namespace ServerLibrary.Packets
{
	public class IAPEndRequest2Packet : AbstractRequestPacket, IPacket
	{
		public int _ClientRequestID;

		public PacketID ID
		{
			get { return PacketID.IAPEndRequest2; }
		}
	}
}

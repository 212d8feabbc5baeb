/*
 * Request message tagged IAPEndRequest that carries a single PurchaseResult value.
 */
namespace ServerLibrary.Packets
{
	public class IAPEndRequestPacket : AbstractRequestPacket, IPacket
	{
		public PurchaseResult PurchaseResult;

		public PacketID ID
		{
			get { return PacketID.IAPEndRequest; }
		}
	}
}

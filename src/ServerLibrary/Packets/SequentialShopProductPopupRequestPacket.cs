/*
 * Requests the sequential shop product popup. It has no fields.
 */
namespace ServerLibrary.Packets
{
	public class SequentialShopProductPopupRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.SequentialShopProductPopupRequest; }
		}
	}
}

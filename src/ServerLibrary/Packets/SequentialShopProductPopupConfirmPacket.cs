/*
 * Reply listing the sequential shop products for the popup.
 */
namespace ServerLibrary.Packets
{
	public class SequentialShopProductPopupConfirmPacket : IPacket
	{
		public SequentialShopProduct[] SequentialShopProducts;

		public PacketID ID
		{
			get { return PacketID.SequentialShopProductPopupConfirm; }
		}
	}
}

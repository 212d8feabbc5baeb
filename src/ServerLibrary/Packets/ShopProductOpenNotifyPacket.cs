/*
 * Notification carrying the state of shop products that have been opened.
 */
namespace ServerLibrary.Packets
{
	public class ShopProductOpenNotifyPacket : IPacket
	{
		public ShopProductStateInfo[] ShopProductOpenInfos;

		public PacketID ID
		{
			get { return PacketID.ShopProductOpenNotify; }
		}
	}
}

/*
 * Request tagged IAPStartRequest that names a shop table row and says whether the goods are event
 * goods.
 */
namespace ServerLibrary.Packets
{
	public class IAPStartRequestPacket : AbstractRequestPacket, IPacket
	{
		public int ShopTableID;
		public bool IsEventGoods;

		public PacketID ID
		{
			get { return PacketID.IAPStartRequest; }
		}
	}
}

/*
 * Request to buy the shop entry ShopTableID, tagged with PacketID.ShopPurchaseRequest.
 */
namespace ServerLibrary.Packets.LoginServer
{
	public class ShopPurchaseRequestPacket : AbstractRequestPacket, IPacket
	{
		public int ShopTableID;
		public bool IsEventGoods;

		/// <summary>
		/// Sets only ShopTableID; IsEventGoods stays false until it is assigned.
		/// </summary>
		public ShopPurchaseRequestPacket(int shopTableID)
		{
			ShopTableID = shopTableID;
		}

		public ShopPurchaseRequestPacket()
		{
		}

		public PacketID ID
		{
			get { return PacketID.ShopPurchaseRequest; }
		}
	}
}

/*
 * Reply to a shop purchase. When Result is 0, IsSuccess holds and ResultProduct describes the
 * purchase.
 */
namespace ServerLibrary.Packets
{
	public class ShopPurchaseConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public ShopResultProduct ResultProduct;

		public PacketID ID
		{
			get { return PacketID.ShopPurchaseConfirm; }
		}

		public bool IsSuccess
		{
			get { return Result == ResultType.Success; }
		}

		/// <summary>
		/// Any other code is returned unchanged as the message index.
		/// </summary>
		public int MessageIndex
		{
			get { return (int)Result; }
		}
	}
}

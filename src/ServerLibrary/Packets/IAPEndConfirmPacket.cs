/*
 * Holds a result code with DeleteReceipt, ShopTableID and ShopResultProduct for IAPEndConfirm.
 * IsSuccess needs code 0, and MessageIndex returns the raw code.
 */
namespace ServerLibrary.Packets
{
	public class IAPEndConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public string DeleteReceipt;
		public int ShopTableID;
		public ShopResultProduct ResultProduct;

		public PacketID ID
		{
			get { return PacketID.IAPEndConfirm; }
		}

		public bool IsSuccess
		{
			get { return Result == ResultType.Success; }
		}

		public int MessageIndex
		{
			get { return (int)Result; }
		}
	}
}

/*
 * Uses a plain int _Result instead of an enum. A value of 0 means success, and MessageIndex
 * returns the same int.
 */
namespace ServerLibrary.Packets
{
	public class IAPEndConfirm2Packet : IPacket, ISuccessCheckPacket
	{
		public int _Result;
		public string _DeleteReceipt;
		public int _ShopTableID;
		public ShopResultProduct _ShopResultProduct;

		public PacketID ID
		{
			get { return PacketID.IAPEndConfirm2; }
		}

		public bool IsSuccess
		{
			get { return _Result == 0; }
		}

		public int MessageIndex
		{
			get { return _Result; }
		}
	}
}

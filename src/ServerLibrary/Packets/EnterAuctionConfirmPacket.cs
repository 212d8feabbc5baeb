/*
 * Reply to entering the auction, carrying a result code and a long AuthKey.
 */
namespace ServerLibrary.Packets
{
	public class EnterAuctionConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public long AuthKey;

		public PacketID ID
		{
			get { return PacketID.EnterAuctionConfirm; }
		}

		/// <summary>
		/// Succeeds only for result 0; MessageIndex exposes that raw code.
		/// </summary>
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

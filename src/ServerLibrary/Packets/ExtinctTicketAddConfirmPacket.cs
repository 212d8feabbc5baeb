/*
 * Reply to a ticket purchase, giving a result code, remaining and maximum tickets, accumulated gem
 * use, and the remaining Gold and Gem.
 */
namespace ServerLibrary.Packets
{
	public class ExtinctTicketAddConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public int RemainTicketCount;
		public int MaxTicketCount;
		public int AccExtinctGemUseCount;
		public Gold RemainGold;
		public Gem RemainGem;

		public PacketID ID
		{
			get { return PacketID.ExtinctTicketAddConfirm; }
		}

		/// <summary>
		/// Only result 0 is success; MessageIndex returns it as an int.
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

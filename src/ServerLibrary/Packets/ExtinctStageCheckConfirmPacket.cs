/*
 * Reply reporting a result code with remaining and maximum ticket counts and an accumulated
 * gem-use count.
 */
namespace ServerLibrary.Packets
{
	public class ExtinctStageCheckConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public int RemainTicketCount;
		public int MaxTicketCount;
		public int AccumulatedGemUseCount;

		public PacketID ID
		{
			get { return PacketID.ExtinctStageCheckConfirm; }
		}

		/// <summary>
		/// True only for result 0; MessageIndex returns the same integer.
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

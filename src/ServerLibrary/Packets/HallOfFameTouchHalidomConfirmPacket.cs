/*
 * Result for HallOfFameTouchHalidomConfirm with Options, Rank, Name, Message and a long
 * ExpireTime. Only code 0 is success, and MessageIndex returns the code unchanged.
 */
namespace ServerLibrary.Packets
{
	public class HallOfFameTouchHalidomConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public int[] Options;
		public int Rank;
		public string Name;
		public string Message;
		public long ExpireTime;

		public PacketID ID
		{
			get { return PacketID.HallOfFameTouchHalidomConfirm; }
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

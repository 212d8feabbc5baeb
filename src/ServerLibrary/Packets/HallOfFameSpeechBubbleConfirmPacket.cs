/*
 * Holds a result code and a Rank for HallOfFameSpeechBubbleConfirm. Code 0 alone counts as
 * success, and MessageIndex returns the raw code.
 */
namespace ServerLibrary.Packets
{
	public class HallOfFameSpeechBubbleConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public int Rank;

		public PacketID ID
		{
			get { return PacketID.HallOfFameSpeechBubbleConfirm; }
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

/*
 * Reply tagged LastWeekRankConfirm that returns a result code, last week's ranker list and the
 * player's own entry. It also carries speech strings, the rank type, cheer and activate flags and
 * an integer ratio.
 */
namespace ServerLibrary.Packets
{
	public class LastWeekRankConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public LastWeekTotalRankerInfo[] RankerInfoList;
		public LastWeekTotalRankerInfo MyRankInfo;
		public string[] SpeechInfoList;
		public RankType RankType;
		public bool EnableCheer;
		public bool EnableActivate;
		public int Ratio;

		public PacketID ID
		{
			get { return PacketID.LastWeekRankConfirm; }
		}

		/// <summary>
		/// Zero is success, and MessageIndex returns the code.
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

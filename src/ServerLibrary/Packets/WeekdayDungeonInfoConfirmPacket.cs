/*
 * Reply with one count per weekday type. Only result 0 is success, and MessageIndex returns the
 * code as an int.
 */
namespace ServerLibrary.Packets
{
	public class WeekdayDungeonInfoConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public WeekdayDungeonInfo[] WeekdayDungeonInfos;

		public PacketID ID
		{
			get { return PacketID.WeekdayDungeonInfoConfirm; }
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

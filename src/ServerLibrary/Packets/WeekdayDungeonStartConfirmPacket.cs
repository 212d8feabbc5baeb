/*
 * Reply to a weekday dungeon start with gold, gem and time option infos. Only result 0 is success,
 * and MessageIndex returns the code.
 */
namespace ServerLibrary.Packets
{
	public class WeekdayDungeonStartConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public Gold Gold;
		public Gem Gem;
		public TimeOptionInfo[] TimeOptionInfos;

		public PacketID ID
		{
			get { return PacketID.WeekdayDungeonStartConfirm; }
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

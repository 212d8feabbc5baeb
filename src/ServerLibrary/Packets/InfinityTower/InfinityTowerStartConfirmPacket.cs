/*
 * Reply tagged InfinityTowerStartConfirm that returns a result code, the ticket count, last week's
 * rankers, gold, gems and time option infos.
 */
namespace ServerLibrary.Packets.InfinityTower
{
	public class InfinityTowerStartConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public int TicketCount;
		public LatWeekRankerInfo[] LatWeekRankerInfos;
		public Gold Gold;
		public Gem Gem;
		public TimeOptionInfo[] TimeOptionInfos;

		public PacketID ID
		{
			get { return PacketID.InfinityTowerStartConfirm; }
		}

		/// <summary>
		/// Success means Result is zero, and MessageIndex returns that same value as an int.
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

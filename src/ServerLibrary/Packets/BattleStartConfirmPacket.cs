/*
 * Reply to starting a battle. It carries the result code, boss and semi-boss drop item ids, golden
 * toad info, the ticket count with remaining seconds, currencies and time options. IsSuccess is
 * true only for code 0.
 */
namespace ServerLibrary.Packets
{
	public class BattleStartConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public ItemTableID[] BossDropItemIDs;
		public ItemTableID[] SemiBossDropItemIDs;
		public int GoldenToadDropInfo;
		public bool GoldenToad;
		public int TicketCount;
		public int RemainSec;
		public Gold Gold;
		public Gem Gem;
		public TimeOptionInfo[] TimeOptionInfos;

		public PacketID ID
		{
			get { return PacketID.BattleStartConfirm; }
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

/*
 * Answer to a receive-all mail request, carrying gold, gems, honor points, Akkad, and the count
 * and timer of each ticket kind.
 */
namespace ServerLibrary.Packets
{
	public class MailItemReceiveAllConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public Gold Gold;
		public Gem Gem;
		public int HonorPoint;
		public int TicketCount;
		public int RemainTime;
		public int DefenceTicketCount;
		public int DefenceTicketRemainTime;
		public int LeagueTicketCount;
		public int LeagueTicketRemainTime;
		public int FfaTicketCount;
		public int FfaTicketRemainTime;
		public int RaidTicketCount;
		public int RaidTicketCountReceive;
		public int GuildBattleTicketCount;
		public int GuildBattleTicketCountReceive;
		public int Akkad;

		public PacketID ID
		{
			get { return PacketID.MailItemReciveAllConfirm; }
		}

		/// <summary>
		/// True only when Result is Success (0); any other value counts as failure, even one the
		/// enum does not name.
		/// </summary>
		public bool IsSuccess
		{
			get { return Result == ResultType.Success; }
		}

		/// <summary>
		/// The raw result code: a Result holding 3 gives MessageIndex 3 and IsSuccess false.
		/// </summary>
		public int MessageIndex
		{
			get { return (int)Result; }
		}
	}
}

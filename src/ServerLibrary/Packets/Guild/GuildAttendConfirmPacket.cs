/*
 * Result of GuildAttendConfirm with TicketCount and TicketRemainTime. IsSuccess is true only for
 * code 0, while MessageIndex returns whatever code arrived, including undeclared ones.
 */
namespace ServerLibrary.Packets.Guild
{
	public class GuildAttendConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public int TicketCount;
		public int TicketRemainTime;

		public PacketID ID
		{
			get { return PacketID.GuildAttendConfirm; }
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

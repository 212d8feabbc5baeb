/*
 * Carries only a result code for GuildForceLeaveConfirm. IsSuccess is true just for 0, and
 * MessageIndex returns the same integer.
 */
namespace ServerLibrary.Packets.Guild
{
	public class GuildForceLeaveConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;

		public PacketID ID
		{
			get { return PacketID.GuildForceLeaveConfirm; }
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

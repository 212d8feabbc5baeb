/*
 * Holds a result code and a Gem amount for GuildNameChangeConfirm. Only 0 means success, and
 * MessageIndex returns the raw code.
 */
namespace ServerLibrary.Packets.Guild
{
	public class GuildNameChangeConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public Gem Gem;

		public PacketID ID
		{
			get { return PacketID.GuildNameChangeConfirm; }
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

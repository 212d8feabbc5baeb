/*
 * Holds a result code and a GuildNoticeBoardInfo array, named in lower case here, for
 * GuildNoticeBoardConfirm. Code 0 alone is success, and MessageIndex returns the code.
 */
namespace ServerLibrary.Packets.Guild
{
	public class GuildNoticeBoardConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public GuildNoticeBoardInfo[] guildNoticeBoardInfos;

		public PacketID ID
		{
			get { return PacketID.GuildNoticeBoardConfirm; }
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

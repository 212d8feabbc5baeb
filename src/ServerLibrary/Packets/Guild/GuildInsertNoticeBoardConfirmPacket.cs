/*
 * Holds a result code and a GuildNoticeBoardInfo array for GuildInsertNoticeBoardConfirm. Only
 * code 0 counts as success, and MessageIndex passes the raw code through unchanged.
 */
namespace ServerLibrary.Packets.Guild
{
	public class GuildInsertNoticeBoardConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public GuildNoticeBoardInfo[] GuildNoticeBoardInfos;

		public PacketID ID
		{
			get { return PacketID.GuildInsertNoticeBoardConfirm; }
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

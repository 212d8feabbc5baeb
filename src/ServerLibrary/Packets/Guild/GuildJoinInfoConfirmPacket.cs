/*
 * Holds a result code and a GuildJoinInfo array for GuildJoinInfoConfirm. Code 0 alone means
 * success, and MessageIndex returns the raw code.
 */
namespace ServerLibrary.Packets.Guild
{
	public class GuildJoinInfoConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public GuildJoinInfo[] GuildJoinInfos;

		public PacketID ID
		{
			get { return PacketID.GuildJoinInfoConfirm; }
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

/*
 * Result for GuildInfoConfirm bundling a GuildInfo, member and accept-info arrays, and an IsAttend
 * flag. IsSuccess requires code 0, and MessageIndex returns the code as sent, so 0 gives 0.
 */
namespace ServerLibrary.Packets.Guild
{
	public class GuildInfoConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public GuildInfo GuildInfo;
		public GuildMemberInfo[] GuildMemberInfos;
		public GuildAcceptInfo[] GuildAcceptInfos;
		public bool IsAttend;

		public PacketID ID
		{
			get { return PacketID.GuildInfoConfirm; }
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

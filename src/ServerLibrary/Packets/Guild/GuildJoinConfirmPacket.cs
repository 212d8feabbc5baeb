/*
 * Result for GuildJoinConfirm with a GuildProveMethod, a GuildInfo, a member array and a
 * GuildJoinInfo. IsSuccess holds only for code 0, and MessageIndex returns that code unchanged.
 */
namespace ServerLibrary.Packets.Guild
{
	public class GuildJoinConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public GuildProveMethod GuildProveMethod;
		public GuildInfo GuildInfo;
		public GuildMemberInfo[] GuildMemberInfos;
		public GuildJoinInfo GuildJoinInfo;

		public PacketID ID
		{
			get { return PacketID.GuildJoinConfirm; }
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

/*
 * Result for GuildCreateConfirm carrying a GuildInfo, a member array and a Gold amount. IsSuccess
 * means code 0, and MessageIndex returns the code unchanged.
 */
namespace ServerLibrary.Packets.Guild
{
	public class GuildCreateConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public GuildInfo GuildInfo;
		public GuildMemberInfo[] GuildMemberInfos;
		public Gold Gold;

		public PacketID ID
		{
			get { return PacketID.GuildCreateConfirm; }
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

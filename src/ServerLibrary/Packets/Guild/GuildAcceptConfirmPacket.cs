/*
 * Holds a result code plus a GuildMemberInfo array for GuildAcceptConfirm. Success is code 0 only,
 * and MessageIndex returns the raw code as the index.
 */
namespace ServerLibrary.Packets.Guild
{
	public class GuildAcceptConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public GuildMemberInfo[] GuildMemberInfos;

		public PacketID ID
		{
			get { return PacketID.GuildAcceptConfirm; }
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

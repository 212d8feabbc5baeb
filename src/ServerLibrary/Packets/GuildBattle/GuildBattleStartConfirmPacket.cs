/*
 * Holds a result code and a MatchRoomID for GuildBattleStartConfirm. IsSuccess needs code 0, and
 * MessageIndex returns the raw code unchanged.
 */
namespace ServerLibrary.Packets.GuildBattle
{
	public class GuildBattleStartConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public int MatchRoomID;

		public PacketID ID
		{
			get { return PacketID.GuildBattleStartConfirm; }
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

/*
 * Reply to a start request, giving a result code, a MatchRoomID and a HallOfFameRank.
 */
namespace ServerLibrary.Packets
{
	public class CoopEliteBattleStartConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public int MatchRoomID;
		public int HallOfFameRank;

		public PacketID ID
		{
			get { return PacketID.CoopEliteBattleStartConfirm; }
		}

		/// <summary>
		/// Only result 0 counts as success; MessageIndex exposes the same raw code.
		/// </summary>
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

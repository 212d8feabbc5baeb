/*
 * Reply to a party battle start, with a result code, a bool CancelInfos flag and the required gem
 * amount.
 */
namespace ServerLibrary.Packets
{
	public class PartyBattleStartConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public bool CancelInfos;
		public Gem RequiredGem;

		public PacketID ID
		{
			get { return PacketID.PartyBattleStartConfirm; }
		}

		public bool IsSuccess
		{
			get { return Result == ResultType.Success; }
		}

		public int MessageIndex
		{
			// Raw result code, 0 on Success.
			get { return (int)Result; }
		}
	}
}

/*
 * Reply to a revive request with a result code and the remaining gems; IsSuccess holds only for
 * code 0.
 */
namespace ServerLibrary.Packets
{
	public class BattleReviveConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public Gem RemainGem;

		public PacketID ID
		{
			get { return PacketID.BattleReviveConfirm; }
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

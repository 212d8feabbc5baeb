/*
 * Reply to claiming a strategy reward, returning the strategy point total and reward step with a
 * client updater. IsSuccess holds only when Result is 0.
 */
namespace ServerLibrary.Packets
{
	public class StrategyRewardConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public int StrategyPoint;
		public int StrategyRewardStep;
		public ClientUpdaterNotifyPacket _ClientUpdater;

		public PacketID ID
		{
			get { return PacketID.StrategyRewardConfirm; }
		}

		public bool IsSuccess
		{
			get { return Result == ResultType.Success; }
		}

		public int MessageIndex
		{
			// Passes the result code through unchanged.
			get { return (int)Result; }
		}
	}
}

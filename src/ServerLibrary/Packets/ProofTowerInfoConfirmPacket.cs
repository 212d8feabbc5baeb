/*
 * Reply giving the last cleared map ID along with a result code.
 */
namespace ServerLibrary.Packets
{
	public class ProofTowerInfoConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public MapID LastClearMapID;

		public PacketID ID
		{
			get { return PacketID.ProofTowerInfoConfirm; }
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

/*
 * Reply to an item pick-up that carries only a result code.
 */
namespace ServerLibrary.Packets
{
	public class ExplorationPickUpItemConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;

		public PacketID ID
		{
			get { return PacketID.ExplorationPickUpItemConfirm; }
		}

		/// <summary>
		/// True only for result 0; MessageIndex gives the same code as an int.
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

/*
 * Reply to pet evolution with a result code and a nested ClientUpdaterNotifyPacket.
 */
namespace ServerLibrary.Packets
{
	public class PetEvolveConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		/// <summary>
		/// Holds a whole packet object as a field, sent inside this reply.
		/// </summary>
		public ClientUpdaterNotifyPacket _ClientUpdater;

		public PacketID ID
		{
			get { return PacketID.PetEvolveConfirm; }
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

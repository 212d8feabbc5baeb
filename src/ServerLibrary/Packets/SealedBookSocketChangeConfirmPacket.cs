/*
 * Reply to a sealed book socket change. IsSuccess holds only when Result is 0, and
 * ResultSocketType and the client updater carry the outcome.
 */
namespace ServerLibrary.Packets
{
	public class SealedBookSocketChangeConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public int ResultSocketType;
		public ClientUpdaterNotifyPacket _ClientUpdater;

		public PacketID ID
		{
			get { return PacketID.SealedBookSocketChangeConfirm; }
		}

		public bool IsSuccess
		{
			get { return Result == ResultType.Success; }
		}

		/// <summary>
		/// The message index is the Result value cast to int, so 0 stands for success.
		/// </summary>
		public int MessageIndex
		{
			get { return (int)Result; }
		}
	}
}

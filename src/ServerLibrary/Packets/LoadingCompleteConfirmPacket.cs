/*
 * Reply tagged LoadingCompleteConfirm that carries a success flag and a room ID.
 */
namespace ServerLibrary.Packets
{
	public class LoadingCompleteConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public bool Success;
		public int RoomID;

		public PacketID ID
		{
			get { return PacketID.LoadingCompleteConfirm; }
		}

		public bool IsSuccess
		{
			get { return Success; }
		}

		/// <summary>
		/// Always 0, even when Success is false, so a failure carries no specific message.
		/// </summary>
		public int MessageIndex
		{
			get { return 0; }
		}
	}
}

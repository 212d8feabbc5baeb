/*
 * Reply to a dispatch start, giving an int result code and a ClientUpdaterNotifyPacket.
 */
namespace ServerLibrary.Packets
{
	public class DispatchStartConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public int _Result;
		public ClientUpdaterNotifyPacket _ClientUpdater;

		public PacketID ID
		{
			get { return PacketID.DispatchStartConfirm; }
		}

		/// <summary>
		/// Only 0 reads as success; MessageIndex hands the same int back.
		/// </summary>
		public bool IsSuccess
		{
			get { return _Result == 0; }
		}

		public int MessageIndex
		{
			get { return _Result; }
		}
	}
}

/*
 * Reply holding a plain int result and a ClientUpdaterNotifyPacket.
 */
namespace ServerLibrary.Packets
{
	public class DispatchEndConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public int _Result;
		public ClientUpdaterNotifyPacket _ClientUpdater;

		public PacketID ID
		{
			get { return PacketID.DispatchEndConfirm; }
		}

		/// <summary>
		/// Zero means success; MessageIndex returns the same int.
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

/*
 * Reply tagged KingdomStoneLevelupConfirm2 with a raw int result and a nested updater packet. Zero
 * is success, and the int is the message index.
 */
namespace ServerLibrary.Packets
{
	public class KingdomStoneLevelupConfirm2Packet : IPacket, ISuccessCheckPacket
	{
		public int _Result;
		public ClientUpdaterNotifyPacket _ClientUpdaterNotifyPacket;

		public PacketID ID
		{
			get { return PacketID.KingdomStoneLevelupConfirm2; }
		}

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

/*
 * Treasure box reward notification with an int result and a client updater. It has no success
 * check.
 */
namespace ServerLibrary.Packets
{
	public class TreasureBoxRewardNotifyPacket : IPacket
	{
		public int _Result;
		public ClientUpdaterNotifyPacket _ClientUpdater;

		public PacketID ID
		{
			get { return PacketID.TreasureBoxRewardNotify; }
		}
	}
}

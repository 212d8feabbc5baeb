/*
 * Notification tagged KingdomStoneNotify that carries only a nested ClientUpdaterNotifyPacket.
 */
namespace ServerLibrary.Packets
{
	public class KingdomStoneNotifyPacket : IPacket
	{
		public ClientUpdaterNotifyPacket _ClientUpdaterNotifyPacket;

		public PacketID ID
		{
			get { return PacketID.KingdomStoneNotify; }
		}
	}
}

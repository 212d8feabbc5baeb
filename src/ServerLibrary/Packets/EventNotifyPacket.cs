/*
 * Notice wrapping a single EventInfo under PacketID.EventNotify.
 */
namespace ServerLibrary.Packets
{
	public class EventNotifyPacket : IPacket
	{
		public EventInfo EventInfo;

		public PacketID ID
		{
			get { return PacketID.EventNotify; }
		}
	}
}

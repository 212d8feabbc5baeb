/*
 * Notice with no fields whose meaning comes entirely from PacketID.CoopTimeoutNotify.
 */
namespace ServerLibrary.Packets
{
	public class CoopTimeoutNotifyPacket : IPacket
	{
		public PacketID ID
		{
			get { return PacketID.CoopTimeoutNotify; }
		}
	}
}

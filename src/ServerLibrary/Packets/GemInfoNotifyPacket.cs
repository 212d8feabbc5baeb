/*
 * Notice carrying one Gem amount under PacketID.GemInfoNotify.
 */
namespace ServerLibrary.Packets
{
	public class GemInfoNotifyPacket : IPacket
	{
		public Gem Gem;

		public PacketID ID
		{
			get { return PacketID.GemInfoNotify; }
		}
	}
}

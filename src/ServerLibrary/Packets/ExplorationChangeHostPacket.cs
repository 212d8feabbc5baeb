/*
 * Carries a ZoneID and reports PacketID.ZoneChangeHost as its ID.
 */
namespace ServerLibrary.Packets
{
	public class ExplorationChangeHostPacket : IPacket
	{
		public int ZoneID;

		public PacketID ID
		{
			get { return PacketID.ZoneChangeHost; }
		}
	}
}

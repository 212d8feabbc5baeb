/*
 * Ping carrying one Ask flag under the Ping packet ID.
 */
namespace ServerLibrary.Packets
{
	public class PingPacket : IPacket
	{
		public bool Ask;

		public PacketID ID
		{
			get { return PacketID.Ping; }
		}
	}
}

/*
 * Ping for a multi battle; it has no fields.
 */
namespace ServerLibrary.Packets
{
	public class MultiBattlePingPacket : IPacket
	{
		public PacketID ID
		{
			get { return PacketID.MultiBattlePing; }
		}
	}
}

/*
 * Signal message with no fields, identified by PacketID.CoopLevelClear alone.
 */
namespace ServerLibrary.Packets
{
	public class CoopLevelClearPacket : IPacket
	{
		public PacketID ID
		{
			get { return PacketID.CoopLevelClear; }
		}
	}
}

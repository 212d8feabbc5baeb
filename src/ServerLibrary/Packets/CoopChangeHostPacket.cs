/*
 * Message with no fields whose only content is its PacketID, CoopChangeHost.
 */
namespace ServerLibrary.Packets
{
	public class CoopChangeHostPacket : IPacket
	{
		public PacketID ID
		{
			get { return PacketID.CoopChangeHost; }
		}
	}
}

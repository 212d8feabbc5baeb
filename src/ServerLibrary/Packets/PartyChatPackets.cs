/*
 * Sends one chat message under the PartyChatNotify packet ID.
 */
namespace ServerLibrary.Packets
{
	public class PartyChatPackets : IPacket
	{
		public string Message;

		public PacketID ID
		{
			get { return PacketID.PartyChatNotify; }
		}
	}
}

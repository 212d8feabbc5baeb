/*
 * Reply holding past village chat messages as an array of chat packets.
 */
namespace ServerLibrary.Packets
{
	public class VillageChatHistoryConfirmPacket : IPacket
	{
		public VillageChatPacket[] VillageChatPacket;

		public PacketID ID
		{
			get { return PacketID.VillageChatHistoryConfirm; }
		}
	}
}

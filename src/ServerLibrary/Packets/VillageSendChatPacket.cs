/*
 * Carries one chat message text for the village.
 */
namespace ServerLibrary.Packets
{
	public class VillageSendChatPacket : IPacket
	{
		public string Msg;

		public PacketID ID
		{
			get { return PacketID.VillageSendChat; }
		}
	}
}

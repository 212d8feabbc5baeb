/*
 * Sends a whisper message to the user named by ReceiverName.
 */
namespace ServerLibrary.Packets
{
	public class WhisperRequestPacket : AbstractRequestPacket, IPacket
	{
		public string ReceiverName;
		public string Message;

		public PacketID ID
		{
			get { return PacketID.WhisperRequest; }
		}
	}
}

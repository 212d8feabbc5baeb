/*
 * Request carrying one Message string, tagged PacketID.HallOfFameSpeechBubbleRequest.
 */
namespace ServerLibrary.Packets
{
	public class HallOfFameSpeechBubbleRequestPacket : AbstractRequestPacket, IPacket
	{
		public string Message;

		public PacketID ID
		{
			get { return PacketID.HallOfFameSpeechBubbleRequest; }
		}
	}
}

/*
 * Reply to a whisper request, holding only a success flag.
 */
namespace ServerLibrary.Packets
{
	public class WhisperConfirmPacket : IPacket
	{
		public bool Success;

		public PacketID ID
		{
			get { return PacketID.WhisperConfirm; }
		}
	}
}

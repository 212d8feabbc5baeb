/*
 * Delivers a whisper: the sender's user and class IDs, names and chat title, and the message text.
 */
namespace ServerLibrary.Packets
{
	public class WhisperNotifyPacket : IPacket
	{
		public UserID SenderUserID;
		public ClassID SenderClassID;
		public string SenderName;
		public string SenderCreatureName;
		public int ChatTitleID;
		public string Message;

		public PacketID ID
		{
			get { return PacketID.WhisperNotify; }
		}
	}
}

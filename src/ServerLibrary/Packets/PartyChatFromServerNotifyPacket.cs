/*
 * Party chat line relayed by the server, with party ID, sender user ID, class ID and message text.
 */
namespace ServerLibrary.Packets
{
	public class PartyChatFromServerNotifyPacket : IPacket
	{
		public int PartyID;
		public UserID UserID;
		public ClassID ClassID;
		public string Message;

		public PacketID ID
		{
			get { return PacketID.PartyChatFromServerNotify; }
		}
	}
}

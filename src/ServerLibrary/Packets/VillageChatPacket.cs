/*
 * One village chat line: the sender's IDs and name, a chat title, the message text, and RegDate as
 * a long.
 */
namespace ServerLibrary.Packets
{
	public class VillageChatPacket : IPacket
	{
		public UserID UserID;
		public ClassID ClassID;
		public int ChatTitleID;
		public NetID NetID;
		public string Name;
		public string Msg;
		public long RegDate;

		public PacketID ID
		{
			get { return PacketID.VillageChat; }
		}
	}
}

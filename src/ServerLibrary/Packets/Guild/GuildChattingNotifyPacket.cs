/*
 * Guild chat notification pairing the Msg text with a UserID, ClassID, user and creature names,
 * and a ChatTitleID.
 */
namespace ServerLibrary.Packets.Guild
{
	public class GuildChattingNotifyPacket : IPacket
	{
		public UserID UserID;
		public ClassID ClassID;
		public string UserName;
		public string CreatureName;
		public int ChatTitleID;
		public string Msg;

		public PacketID ID
		{
			get { return PacketID.GuildChattingNotify; }
		}
	}
}

/*
 * Request for a new user name, sent along with a mail number.
 */
namespace ServerLibrary.Packets
{
	public class UserNameChangeRequestPacket : AbstractRequestPacket, IPacket
	{
		public string ChangedName;
		public long MailNO;

		public PacketID ID
		{
			get { return PacketID.UserNameChangeRequest; }
		}
	}
}

/*
 * Request fields for a name change: the new name, a mail number and the selected class.
 */
namespace ServerLibrary.Packets
{
	public class NameChangeRequestPacket : AbstractRequestPacket, IPacket
	{
		public string ChangedName;
		public long MailNO;
		public ClassID SelectedClassID;

		public PacketID ID
		{
			get { return PacketID.NameChangeRequest; }
		}
	}
}

/*
 * Server notice with the same name and option fields as PartyUpdateRequestPacket.
 */
namespace ServerLibrary.Packets
{
	public class PartyUpdateFromServerNotifyPacket : IPacket
	{
		public string PartyName;
		public PartyOption PartyOption;

		public PacketID ID
		{
			get { return PacketID.PartyUpdateFromServerNotify; }
		}
	}
}

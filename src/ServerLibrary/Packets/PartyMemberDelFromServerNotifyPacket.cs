/*
 * Server notice naming one UserID under PartyMemberDelFromServerNotify.
 */
namespace ServerLibrary.Packets
{
	public class PartyMemberDelFromServerNotifyPacket : IPacket
	{
		public UserID UserID;

		public PacketID ID
		{
			get { return PacketID.PartyMemberDelFromServerNotify; }
		}
	}
}

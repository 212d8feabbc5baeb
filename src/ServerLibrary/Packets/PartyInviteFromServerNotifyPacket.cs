/*
 * Server notice carrying one PartyInfo under PartyInviteFromServerNotify.
 */
namespace ServerLibrary.Packets
{
	public class PartyInviteFromServerNotifyPacket : IPacket
	{
		public PartyInfo PartyInfo;

		public PacketID ID
		{
			get { return PacketID.PartyInviteFromServerNotify; }
		}
	}
}

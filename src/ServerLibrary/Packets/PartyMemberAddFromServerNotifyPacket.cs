/*
 * Server notice carrying the CreatureInfo of one added party member.
 */
namespace ServerLibrary.Packets
{
	public class PartyMemberAddFromServerNotifyPacket : IPacket
	{
		public CreatureInfo Member;

		public PacketID ID
		{
			get { return PacketID.PartyMemberAddFromServerNotify; }
		}
	}
}

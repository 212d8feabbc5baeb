/*
 * Server notice with an accept flag and the invitee's CreatureInfo.
 */
namespace ServerLibrary.Packets
{
	public class PartyJoinFromServerNotifyPacket : IPacket
	{
		public bool IsAccept;
		public CreatureInfo InviteeCreatureInfo;

		public PacketID ID
		{
			get { return PacketID.PartyJoinFromServerNotify; }
		}
	}
}

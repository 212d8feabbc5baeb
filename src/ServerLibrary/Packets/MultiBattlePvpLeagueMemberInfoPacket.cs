/*
 * Setup data for a PvP league match: side, own and enemy creature info, tickets, gems, and the
 * AIPlay flag.
 */
namespace ServerLibrary.Packets
{
	public class MultiBattlePvpLeagueMemberInfoPacket : IPacket
	{
		public PvpSide PvpSide;
		public CreatureInfo MyInfo;
		public CreatureInfo EnemyInfo;
		public int TicketCount;
		public int RemainSec;
		public Gem Gem;
		public bool AIPlay;

		public PacketID ID
		{
			get { return PacketID.MultiBattlePvpLeagueMemberInfo; }
		}
	}
}

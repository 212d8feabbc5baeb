/*
 * Setup data for defence mode, with the same fields as the coop member info packet.
 */
namespace ServerLibrary.Packets
{
	public class MultiBattleDefenceModeMemberInfoPacket : IPacket
	{
		public bool IsHost;
		public int spawnIndex;
		public CreatureInfo[] Members;
		public int TicketCount;
		public int RemainSec;
		public Gold Gold;
		public Gem Gem;
		public TimeOptionInfo[] TimeOptionInfos;

		public PacketID ID
		{
			get { return PacketID.MultiBattleDefenceModeMemberInfo; }
		}
	}
}

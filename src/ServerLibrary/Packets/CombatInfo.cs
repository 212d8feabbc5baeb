/*
 * For one combat type, its ticket info and the number of tickets spent.
 */
using Assets.Script.Engine;

namespace ServerLibrary.Packets
{
	public struct CombatInfo
	{
		public CombatType _CombatType;
		public TicketInfo _TicketInfo;
		public int SpendTicketCount;
	}
}

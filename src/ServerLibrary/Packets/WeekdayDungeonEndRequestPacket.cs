/*
 * Reports the end of a weekday dungeon: a clear flag, gold, the battle result and the play time in
 * seconds.
 */
using Assets.Script.Engine;

namespace ServerLibrary.Packets
{
	public class WeekdayDungeonEndRequestPacket : AbstractRequestPacket, IPacket
	{
		public bool IsClear;
		public Gold Gold;
		public BattleResult BattleResult;
		public int PlayTimeSec;

		public PacketID ID
		{
			get { return PacketID.WeekdayDungeonEndRequest; }
		}
	}
}

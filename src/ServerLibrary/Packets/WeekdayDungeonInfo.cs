/*
 * Pairs a weekday type with a count.
 */
namespace ServerLibrary.Packets
{
	public struct WeekdayDungeonInfo
	{
		public WeekdayType WeekdayType;
		public int Count;
	}
}

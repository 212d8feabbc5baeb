/*
 * Chooses how much of a date and time to format, from none to month, day, hour and minute.
 */
namespace Assets.Script.Engine
{
	public enum DateTimeFormatType
	{
		None,
		Day,
		MonthDay,
		MonthDayHourMinute
	}
}

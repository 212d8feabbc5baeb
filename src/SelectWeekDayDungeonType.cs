/// <summary>The tab the weekday dungeon choice opens on (the day dungeons come first).</summary>
public enum SelectWeekDayDungeonType
{
	First,
}

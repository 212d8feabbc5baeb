/*
 * Seven time limit kinds, from Daily at 0 to GuildWeekly at 6.
 */
using UnityEngine;

public enum MissionTimeLimitType
{
	Daily,
	Weekly,
	Monthly,
	Event,
	GuildDiary,
	GuildCoop,
	GuildWeekly
}

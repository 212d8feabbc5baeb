/*
 * Bit flags for which creature kinds a buff can target; values can be OR-combined.
 */
using System;

namespace Assets.Script.Engine
{
	[Flags]
	public enum BuffTargetMask
	{
		Player = 1,
		Monster = 2,
		SemiBossMonster = 4,
		BossMonster = 8,
		RaidBossMonster = 16,
		ChapterBossMonster = 32
	}
}

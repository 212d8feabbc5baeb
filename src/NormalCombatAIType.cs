/*
 * AI kinds are grouped by hundreds: 100 to 111, 200 to 203, 300 to 301, 400, 500, and 600 to 601.
 * None is 0.
 */
using UnityEngine;

public enum NormalCombatAIType
{
	None = 0,
	SimpleMonster = 100,
	DefenceMonster = 101,
	SemiBossMonster = 102,
	BossMonster = 103,
	RaidBossMonster = 104,
	Monster2 = 105,
	Monster3 = 106,
	Monster4 = 107,
	Monster5 = 108,
	DefenceMonsterAttackCoreOnly = 109,
	StandMonster = 110,
	Monster6 = 111,
	Friend = 200,
	FriendExtra = 201,
	DefenceFriend = 202,
	SupportFriend = 203,
	Hostage = 300,
	HostageRun = 301,
	SelfDestroy = 400,
	Statue = 500,
	GoldenToad = 600,
	GoldenToadMonster = 601
}

/*
 * Four mission kinds, from CatchMonster at 0 to ITEM_LEVELUP at 3.
 */
using UnityEngine;

public enum OldMissionType
{
	CatchMonster,
	PVE,
	PVP,
	ITEM_LEVELUP
}

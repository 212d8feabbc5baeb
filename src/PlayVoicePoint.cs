/*
 * NONE is 0, and the five voice points after it take 1 to 5.
 */
using UnityEngine;

public enum PlayVoicePoint
{
	NONE,
	LEVEL_UP,
	ITEM_COMBINE,
	PVP_LOSE,
	NORMAL_LOSE,
	OPEN_INVENTORY
}

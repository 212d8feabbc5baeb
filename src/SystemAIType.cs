/*
 * Dummy is 0, so an unset AI type reads Dummy.
 */
using UnityEngine;

public enum SystemAIType
{
	Dummy,
	Player,
	PvpPlayer,
	Statue,
	GoldenToad
}

/*
 * None is first at 0, so an unset field of this type reads None.
 */
using UnityEngine;

public enum ItemAttackSpeed
{
	None,
	Normal,
	Fast,
	Slow
}

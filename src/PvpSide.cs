/*
 * SideA is 0, so an unset side reads SideA rather than None, which is 2.
 */
using UnityEngine;

public enum PvpSide
{
	SideA,
	SideB,
	None
}

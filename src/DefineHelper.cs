/*
 * Gives the opposing PvP side; every value other than SideA maps to SideA.
 */
using ServerLibrary.Packets;

using UnityEngine;

public static class DefineHelper
{
	public static	PvpSide	OppositeSide(this PvpSide side)
	{
		return side == PvpSide.SideA ? PvpSide.SideB : PvpSide.SideA;
	}
}

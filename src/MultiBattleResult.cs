/*
 * Win is 0, so an unset result reads Win; Draw is 4.
 */
using UnityEngine;

public enum MultiBattleResult
{
	Win,
	Lose,
	Cancel,
	Fail,
	Draw
}

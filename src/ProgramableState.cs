/*
 * Eleven states, with Stand at 0 as the default and RunToRotationTarget at 10.
 */
using UnityEngine;

public enum ProgramableState
{
	Stand,
	Run,
	Walk,
	Attack,
	Acting,
	Approach,
	Guard,
	GuardCounterAttack,
	GroggyAttack,
	GroggyDownAttack,
	RunToRotationTarget
}

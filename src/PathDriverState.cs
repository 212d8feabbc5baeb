/*
 * Path states: Moving at 0, TurningPoint at 1 and Arrived at 2.
 */
using UnityEngine;

public enum PathDriverState
{
	Moving,
	TurningPoint,
	Arrived
}

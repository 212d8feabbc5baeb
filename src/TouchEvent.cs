/*
 * None at 0, Down at 1, Up at 2 and Pressed at 3.
 */
using UnityEngine;

public enum TouchEvent
{
	None,
	Down,
	Up,
	Pressed
}

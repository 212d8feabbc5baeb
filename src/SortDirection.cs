/*
 * UpDirection at 0 is the default, and DownDirection is 1.
 */
using UnityEngine;

public enum SortDirection
{
	UpDirection,
	DownDirection
}

/*
 * Count comparison modes: None at 0, then AtLeast and Equal.
 */
using UnityEngine;

public enum KillByCountType
{
	None,
	AtLeast,
	Equal
}

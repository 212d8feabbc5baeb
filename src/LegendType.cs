/*
 * Four element values follow None, which is 0.
 */
using UnityEngine;

public enum LegendType
{
	None,
	fire,
	ice,
	poision,
	lightining
}

/*
 * Two prefix kinds: Dynamic at 0 and Elite_Dynamic at 1.
 */
using UnityEngine;

public enum ItemPrefixType
{
	Dynamic,
	Elite_Dynamic
}

/*
 * Backed by sbyte, COUNT is 6, the number of parts above it, and None is 7.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public enum PartsIndex : sbyte
{
	Helmet,
	Armor,
	Glove,
	Boots,
	Weapon,
	Cloak,
	COUNT,
	None
}

/*
 * Six categories take 0 to 5, with All last at 6.
 */
using UnityEngine;

public enum StackItemCategory
{
	Rune,
	Stone,
	Potion,
	Buff,
	SealStone,
	Material,
	All
}

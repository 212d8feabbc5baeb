/*
 * Bit flags in which the five base categories take 1, 2, 4, 8 and 16.
 */
using System;
using UnityEngine;

[Flags]
public enum ItemCategory
{
	WeaponGear = 1,
	DefenceGear = 2,
	Accessory = 4,
	Costume = 8,
	Pet = 16,
	/// <summary>
	/// 17 is WeaponGear|Pet and 18 is DefenceGear|Pet, so a Pet bit test matches both.
	/// </summary>
	HeirEquip = 17,
	GuardianEquip = 18,
	Gear = 3,
	/// <summary>
	/// 31 sets all five base bits, and All equals Equip.
	/// </summary>
	Equip = 31,
	All = 31
}

/*
 * Item types are spaced by 100 within thousand groups: 100 to 600, 3100 to 3400, 4100 to 4300,
 * 5100, and 6100 to 6200. All is 99999.
 */
using UnityEngine;

public enum ItemType
{
	Helmet = 100,
	Armor = 200,
	Glove = 300,
	Boots = 400,
	Weapon = 500,
	Cloak = 600,
	Ring = 3100,
	Necklace = 3200,
	Belt = 3300,
	Bracelet = 3400,
	CostumeWeapon = 4100,
	CostumeArmor = 4200,
	CostumeUnderwear = 4300,
	Pet = 5100,
	TeamCostume = 6100,
	TeamWeapon = 6200,
	All = 99999
}

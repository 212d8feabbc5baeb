/*
 * Stack item kinds take implicit values 0 to 37, from Rune to Simple_Material. Explicit blocks
 * follow for weapon, armor and accessory level-up stones, and All is 99999.
 */
using UnityEngine;

public enum StackItemType
{
	Rune,
	SpecialRune,
	LevelupStone,
	BlessLevelupStone,
	BlessLevelupStone2,
	SpecialStone,
	PreventStone,
	Potion,
	SpecialPotion,
	Buff,
	UpgradeMaterial,
	OptionSelectMaterial,
	OptionGroupMaterial,
	ValueChangeMaterial,
	ProducedMaterial,
	KingdomMaterial,
	PrefixChoiceMaterial,
	AccessoryMaterial,
	CostumeSkein,
	PetUpgradeMaterial,
	LevelChangePotion,
	GuardianPrefixChoiceMaterial,
	GuardianOptionGroupMaterial,
	GuardianOptionChoiceMaterial,
	GuardianOptionValueMaterial,
	GuardianValueChangeMaterial,
	Stone01,
	Stone02,
	Stone03,
	Stone04,
	Stone05,
	Stone06,
	Stone07,
	WeaponUpgradeMaterial,
	ArmorUpgradeMaterial,
	Normal,
	SealStone,
	Simple_Material,
	/// <summary>
	/// Weapon stones run 100 to 104, with the bless variant at 150; armor follows the same pattern
	/// at 200 to 204 and 250.
	/// </summary>
	WeaponLevelupStone = 100,
	WeaponLevelupStone1,
	WeaponLevelupStone2,
	WeaponLevelupStone3,
	WeaponLevelupStone4,
	WeaponBlessLevelupStone = 150,
	ArmorLevelupStone = 200,
	ArmorLevelupStone1,
	ArmorLevelupStone2,
	ArmorLevelupStone3,
	ArmorLevelupStone4,
	ArmorBlessLevelupStone = 250,
	/// <summary>
	/// Accessory stones run 1000 to 1004, and the explicit 1005 for the bless variant equals the
	/// next implicit value.
	/// </summary>
	AccessoryLevelupStone = 1000,
	AccessoryLevelupStone1,
	AccessoryLevelupStone2,
	AccessoryLevelupStone3,
	AccessoryLevelupStone4,
	AccessoryBlessLevelupStone = 1005,
	All = 99999
}

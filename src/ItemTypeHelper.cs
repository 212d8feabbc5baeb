/*
 * Maps item types to their category and their equipment slots, and maps a slot to the render floor
 * and body parts it covers, so an item type can be traced to the parts it dresses. Costume items
 * take two slots, a stat slot and a look slot, each on its own floor. Categories are tested as bit
 * flags through IsInCategory.
 */
using System;

using ServerLibrary.Packets;
using Assets.Script.Engine;

public static class ItemTypeHelper
{
	/// <summary>
	/// Only the six gear types combine with prefixes; accessories, costumes, pets and team items do
	/// not.
	/// </summary>
	public static bool CanCombinePrefix(this ItemType itemType)
	{
		switch (itemType)
		{
			case ItemType.Helmet:
			case ItemType.Armor:
			case ItemType.Glove:
			case ItemType.Boots:
			case ItemType.Weapon:
			case ItemType.Cloak:
				return true;
			default:
				return false;
		}
	}

	/// <summary>
	/// Returns an array because the three costume types fill two slots each; unlisted types give a
	/// one-element array holding None, never null or empty.
	/// </summary>
	public static EquipIndex[] ToEquipIndex(this ItemType itemType)
	{
		switch (itemType)
		{
			case ItemType.Helmet:
				return new[] {EquipIndex.Helmet};
			case ItemType.Armor:
				return new[] {EquipIndex.Armor};
			case ItemType.Glove:
				return new[] {EquipIndex.Glove};
			case ItemType.Boots:
				return new[] {EquipIndex.Boots};
			case ItemType.Weapon:
				return new[] {EquipIndex.Weapon};
			case ItemType.Cloak:
				return new[] {EquipIndex.Cloak};
			case ItemType.Ring:
				return new[] {EquipIndex.Ring};
			case ItemType.Necklace:
				return new[] {EquipIndex.Necklace};
			case ItemType.Belt:
				return new[] {EquipIndex.Belt};
			case ItemType.Bracelet:
				return new[] {EquipIndex.Bracelet};

			case ItemType.CostumeArmor:
				return new[] {EquipIndex.StatCostumeArmor, EquipIndex.LookCostumeArmor};

			case ItemType.CostumeUnderwear:
				return new[] {EquipIndex.StatCostumeUnderwear, EquipIndex.LookCostumeUnderwear};

			case ItemType.CostumeWeapon:
				return new[] {EquipIndex.StatCostumeWeapon, EquipIndex.LookCostumeWeapon};
			case ItemType.Pet:
				return new[] {EquipIndex.Pet};

			case ItemType.TeamCostume:
				return new[] {EquipIndex.TeamCostume};
			
			case ItemType.TeamWeapon:
				return new[] {EquipIndex.TeamWeapon};

			default:
				return new[] {EquipIndex.None};
		}
	}


	/// <summary>
	/// Floors rise from 1 for plain gear, through 2 and 3 for stat costumes and 4 and 5 for look
	/// costumes, to 6 and 7 for team items. For example, CostumeArmor gives StatCostumeArmor and
	/// LookCostumeArmor, which land on floors 3 and 5, both covering Armor, Helmet, Glove, Boots
	/// and Cloak. Accessory, Pet and None slots fall to the default (floor -1, null parts, false),
	/// so callers must check the result before using the outputs.
	/// </summary>
	public static bool ToPartsAddress(this EquipIndex equipIndex, out int floor, out PartsIndex[] partsIndices)
	{
		switch (equipIndex)
		{
			case EquipIndex.Helmet:
				floor = 1;
				partsIndices = new PartsIndex[]{PartsIndex.Helmet};
				return true;

			case EquipIndex.Armor:
				floor = 1;
				partsIndices = new PartsIndex[] {PartsIndex.Armor};
				return true;

			case EquipIndex.Glove:
				floor = 1;
				partsIndices = new PartsIndex[] {PartsIndex.Glove};
				return true;

			case EquipIndex.Boots:
				floor = 1;
				partsIndices = new PartsIndex[] {PartsIndex.Boots};
				return true;

			case EquipIndex.Cloak:
				floor = 1;
				partsIndices = new PartsIndex[] {PartsIndex.Cloak};
				return true;

			case EquipIndex.Weapon:
				floor = 1;
				partsIndices = new PartsIndex[] {PartsIndex.Weapon};
				return true;

			case EquipIndex.StatCostumeUnderwear:
				floor = 2;
				partsIndices = new[] {PartsIndex.Armor, PartsIndex.Helmet, PartsIndex.Glove, PartsIndex.Boots, PartsIndex.Cloak};
				return true;

			case EquipIndex.StatCostumeArmor:
				floor = 3;
				partsIndices = new[] {PartsIndex.Armor, PartsIndex.Helmet, PartsIndex.Glove, PartsIndex.Boots, PartsIndex.Cloak};
				return true;

			case EquipIndex.StatCostumeWeapon:
				floor = 3;
				partsIndices = new[] {PartsIndex.Weapon};
				return true;

			case EquipIndex.LookCostumeUnderwear:
				floor = 4;
				partsIndices = new[] {PartsIndex.Armor, PartsIndex.Helmet, PartsIndex.Glove, PartsIndex.Boots, PartsIndex.Cloak};
				return true;

			case EquipIndex.LookCostumeArmor:
				floor = 5;
				partsIndices = new[] {PartsIndex.Armor, PartsIndex.Helmet, PartsIndex.Glove, PartsIndex.Boots, PartsIndex.Cloak};
				return true;

			case EquipIndex.LookCostumeWeapon:
				floor = 5;
				partsIndices = new[] {PartsIndex.Weapon};
				return true;

			case EquipIndex.TeamCostume:
                floor = 6;
				partsIndices = new [] {PartsIndex.Armor, PartsIndex.Helmet, PartsIndex.Glove, PartsIndex.Boots, PartsIndex.Cloak};
				return true;

			case EquipIndex.TeamWeapon:
				floor = 7;
				partsIndices = new[] {PartsIndex.Weapon};
				return true;

			default:
				floor = -1;
				partsIndices = null;
				return false;
		}
	}

	/// <summary>
	/// True only when every flag set in itemCategory is also set in Equip.
	/// </summary>
	public static bool CanEquip(this ItemCategory itemCategory)
	{
		return itemCategory.IsInCategory(ItemCategory.Equip);
	}

	/// <summary>
	/// Throws ArgumentException for any item type not listed below.
	/// </summary>
	public static ItemCategory GetItemCategory(this ItemType itemType)
	{
		switch (itemType)
		{
			case ItemType.Weapon:
			case ItemType.TeamWeapon:
				return ItemCategory.WeaponGear;

			case ItemType.Helmet:
			case ItemType.Armor:
			case ItemType.Glove:
			case ItemType.Boots:
			case ItemType.Cloak:
				return ItemCategory.DefenceGear;

			case ItemType.Ring:
			case ItemType.Necklace:
			case ItemType.Belt:
			case ItemType.Bracelet:
				return ItemCategory.Accessory;

			case ItemType.CostumeWeapon:
			case ItemType.CostumeArmor:
			case ItemType.CostumeUnderwear:
			case ItemType.TeamCostume:
				return ItemCategory.Costume;

			case ItemType.Pet:
				return ItemCategory.Pet;
		}

		throw new ArgumentException();
	}

	/// <summary>
	/// Subset test: true when thisCategory has no flag outside checkerCategory. A category with no
	/// flags set passes against any checker, and the test is one-way: swapping the arguments asks
	/// the opposite question.
	/// </summary>
	public static bool IsInCategory(this ItemCategory thisCategory, ItemCategory checkerCategory)
	{
		return (thisCategory & checkerCategory) == thisCategory;
	}
}

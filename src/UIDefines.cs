using System;
using Assets.Script.Engine;
using ServerLibrary.Packets;

/// <summary>
/// What the interface shows for the game's values: grade colours and sprites, league icons, the
/// item filters of the inventory tabs.
/// </summary>
public static class UIDefines
{
	/// <summary>
	/// How an item shown in a result dialog was received.
	/// </summary>
	public enum ItemRecieveType
	{
		Buy,
		Reward,
		Making,
	}

	/// <summary>
	/// The index values of the notice dialogs.
	/// </summary>
	public static class NoticeType
	{
		public const int OK = 0;
	}

	/// <summary>
	/// The item kinds that each inventory tab filters by (ItemTab order); each list starts with All.
	/// </summary>
	static readonly ItemType[][] s_tabItemTypes =
	{
		new[] { ItemType.All, ItemType.Weapon },
		new[] { ItemType.All, ItemType.Helmet, ItemType.Armor, ItemType.Glove, ItemType.Boots, ItemType.Cloak },
		new[] { ItemType.All, ItemType.Ring, ItemType.Necklace, ItemType.Belt, ItemType.Bracelet },
		new ItemType[0],
		new[] { ItemType.All, ItemType.CostumeWeapon, ItemType.CostumeArmor, ItemType.CostumeUnderwear },
		new[] { ItemType.All, ItemType.Pet },
	};

	/// <summary>
	/// The stack item kinds of the stack tab; the list starts with All.
	/// </summary>
	static readonly StackItemCategory[] s_stackCategories =
	{
		StackItemCategory.All, StackItemCategory.Rune, StackItemCategory.Stone, StackItemCategory.Potion,
		StackItemCategory.Buff, StackItemCategory.SealStone, StackItemCategory.Material,
	};

	static readonly ItemType[] s_syntheticGearTypes = { ItemType.All, ItemType.Weapon, ItemType.Helmet, ItemType.Armor, ItemType.Glove, ItemType.Boots };
	static readonly ItemType[] s_syntheticAccessoryTypes = { ItemType.All, ItemType.Ring, ItemType.Necklace, ItemType.Belt, ItemType.Bracelet };

	/// <summary>
	/// The NGUI colour tag of a grade, put before an item's name.
	/// </summary>
	public static string ItemGradeToColorCode(GradeType grade, ItemCategory category = ItemCategory.Equip)
	{
		switch (grade)
		{
			case GradeType.C: return "[5EE35E]";
			case GradeType.B: return "[4CB4FF]";
			case GradeType.A: return "[C169FF]";
			case GradeType.S: return "[FFA12B]";
			case GradeType.SS: return "[FF5A5A]";
			case GradeType.SSS:
			case GradeType.SSS_2:
			case GradeType.SSS_3: return "[FF3F9F]";
			case GradeType.X: return "[FFE14D]";
			default: return "[FFFFFF]";
		}
	}

	/// <summary>
	/// The grade as the player sees it: SSS_2 is "SSS+", SSS_3 "SSS++", None nothing.
	/// </summary>
	public static string SystemGradeToDisplayGrade(GradeType grade)
	{
		switch (grade)
		{
			case GradeType.None: return string.Empty;
			case GradeType.SSS_2: return "SSS+";
			case GradeType.SSS_3: return "SSS++";
			default: return grade.ToString();
		}
	}

	/// <summary>
	/// The sprite of an item slot's background, by grade (costumes and pets have their own).
	/// </summary>
	public static string SlotBGSlotImageSelect(GradeType grade, ItemCategory category)
	{
		string kind = category == ItemCategory.Costume ? "Costume" : category == ItemCategory.Pet ? "Pet" : "Item";
		return "Slot" + kind + "BG_" + grade;
	}

	/// <summary>
	/// The glow sprite over the slots of the high grades (S and up); empty below.
	/// </summary>
	public static string SlotHighGradeBGSelect(GradeType grade)
	{
		return grade >= GradeType.S ? "SlotHighGrade_" + grade : string.Empty;
	}

	public static string StackItemTitleBarBGSelect(GradeType grade)
	{
		return "StackItemTitleBar_" + grade;
	}

	/// <summary>
	/// How an item was gained, in a chat notice: a level up shows the new level.
	/// </summary>
	public static string GetItemAccquiredBy(ItemMessageType type, byte level)
	{
		return type == ItemMessageType.Levelup ? "+" + level : string.Empty;
	}

	/// <summary>
	/// The texture of a league's icon; the top ten of the highest leagues get their own.
	/// </summary>
	public static string GetPVPLeagueIcon(int leagueClass, int ranking)
	{
		return (ranking > 0 && ranking <= 10) ? "LeagueIcon" + leagueClass + "_Top" : "LeagueIcon" + leagueClass;
	}

	/// <summary>
	/// A league's short name ("L3"), with the rank in it when there is one ("L3-12").
	/// </summary>
	public static string GetPVPLeagueRankShort(int leagueClass, int ranking = 0)
	{
		string league = "L" + (leagueClass + 1);
		return ranking > 0 ? league + "-" + ranking : league;
	}

	public static string ClassIDToSpriteName(int classID)
	{
		return UIUnitConverter.ClassIDToClassIcon(new ClassID(classID));
	}

	public static string GetSealStoneIcon(int socketTypeIndex)
	{
		return "SealStoneSocket" + socketTypeIndex;
	}

	/// <summary>
	/// The title of a result dialog, in the colour of the item's grade.
	/// </summary>
	public static string GetReciveTypeTitleString(ItemRecieveType type, GradeType grade)
	{
		string title = type == ItemRecieveType.Buy
			? UIStringDatas.GetString(UIStringDatas.StringData.BuyComplete)
			: UIStringDatas.GetStringData(UIStringDatas.StringData.AcquireItemNotice);
		return ItemGradeToColorCode(grade) + title + "[-]";
	}

	/// <summary>
	/// The entries of an inventory tab's filter menu (the stack tab lists stack kinds).
	/// </summary>
	public static string[] GetDropDownMenuString(int tabIndex)
	{
		if (tabIndex == (int)ItemTab.Stack)
		{
			return Array.ConvertAll(s_stackCategories, category => category.ToString());
		}
		return Array.ConvertAll(s_tabItemTypes[tabIndex], type => type.ToString());
	}

	/// <summary>
	/// The item kind of an entry of a tab's filter menu.
	/// </summary>
	public static ItemType GetDropDownMenuItemtype(int tabIndex, int index)
	{
		ItemType[] types = s_tabItemTypes[tabIndex];
		return index < types.Length ? types[index] : ItemType.All;
	}

	public static StackItemCategory GetDropDownMenuStackItemtype(int index)
	{
		return index < s_stackCategories.Length ? s_stackCategories[index] : StackItemCategory.All;
	}

	/// <summary>
	/// The entries of the synthesis filter menu, gear or accessories; SyntheticDialog maps them back
	/// in the same order.
	/// </summary>
	public static string[] GetSyntheticDropDownMnue(bool isGear)
	{
		return Array.ConvertAll(isGear ? s_syntheticGearTypes : s_syntheticAccessoryTypes, type => type.ToString());
	}
}

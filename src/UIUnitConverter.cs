/*
 * Turns game values into what the UI shows: strings, sprite and texture names, colours, and reward
 * slot data. It reads the item, stack item and package tables and the UI string table, and formats
 * numbers and times through Util. ProductName holds the parts of a reward's name so the caller can
 * pick a display form later. Item and stack item reward slots are built by two private factories
 * that fill GachaData the same way. The two seal socket lookups read one private array, so each
 * undoes the other.
 */
using System;
using Assets.Script.Engine;
using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// Turns the game's values into what the UI shows: texts (times, names, levels), sprite and
/// texture names (classes, grades, rewards), colours, reward slot data.
/// </summary>
public static class UIUnitConverter
{
	public enum PackageItemNameDiplayType
	{
		GradeNameCountLevel,
		NameCountLineChange,
	}

	/// <summary>The name of a reward, written out in one of the display forms.</summary>
	public class ProductName
	{
		public string Name;
		public int Count;
		public string Grade = string.Empty;
		public int Level;

		/// <summary>
		/// Example: Name "Sword", Count 1200, Grade "S", Level 3 gives "[S] Sword +3 x1,200", or
		/// "Sword", a line break and "x1,200" in the line-change form. A count of 1 or less shows
		/// no count.
		/// </summary>
		public string MakeString(PackageItemNameDiplayType displayType)
		{
			string count = Count > 1 ? " x" + Util.GetCurrencyFormat(Count) : string.Empty;
			if (displayType == PackageItemNameDiplayType.NameCountLineChange)
			{
				// Trim drops the leading space of " x…" so the second line starts with "x".
				return Name + (count.Length > 0 ? "\n" + count.Trim() : string.Empty);
			}
			string grade = Grade.Length > 0 ? "[" + Grade + "] " : string.Empty;
			string level = Level > 0 ? " +" + Level : string.Empty;
			return grade + Name + level + count;
		}

		/// <summary>
		/// Lets a ProductName stand wherever a string is expected, and always uses the
		/// grade-name-level-count form.
		/// </summary>
		public static implicit operator string(ProductName name)
		{
			return name.MakeString(PackageItemNameDiplayType.GradeNameCountLevel);
		}
	}

	#region times

	/// <summary>"mm:ss".</summary>
	public static string SecondsToTime(float sec)
	{
		// Util.GetTimeString rounds up and clamps negatives to zero, so 59.2 gives "01:00".
		return Util.GetTimeString(sec);
	}

	/// <summary>"hh:mm:ss".</summary>
	public static string SecondsToTimeIncludeHour(int sec)
	{
		// Hours are not wrapped at a day, so 90000 gives "25:00:00".
		return Util.GetTimeStringWithFormat(sec);
	}

	/// <summary>Seconds as "mm:ss" of a time in milliseconds.</summary>
	public static string ConvertMilliseconds(long milliseconds)
	{
		// 1500 ms becomes 1.5 s, which rounds up to "00:02".
		return Util.GetTimeString(milliseconds / 1000f);
	}

	/// <summary>"3 Day" or "hh:mm:ss" below a day.</summary>
	public static string SecondToDays(int sec)
	{
		// Integer division drops the rest of the day, so 100000 gives 1 day and 86399 gives
		// "23:59:59".
		int days = sec / 86400;
		return days > 0 ? days + " " + UIStringDatas.GetStringData(UIStringDatas.StringData.Day) : Util.GetTimeStringWithFormat(sec);
	}

	#endregion

	#region names and texts

	public static string GetItemTypeString(ItemType type)
	{
		return type.ToString();
	}

	public static string GetItemGradeText(InventoryItem item)
	{
		return item.Info != null ? item.Info.Grade.ToString() : string.Empty;
	}

	public static string GetMapLevelString(int mapLevel)
	{
		// A stored level of 0 or below shows nothing. Otherwise it shows one more than the stored
		// value, so 2 gives "[3] ".
		return mapLevel > 0 ? "[" + (mapLevel + 1) + "] " : string.Empty;
	}

	public static string GetMapCategoryName(int category, WorldMapDisplayType displayType)
	{
		// The display type's numeric value is shown plus one, so value 0 with category 4 gives
		// "1-4".
		return string.Format("{0}-{1}", (int)displayType + 1, category);
	}

	public static string GetDungeonNameString(CombatType combatType, MapType mapType)
	{
		// Normal combat is named by its map type, and every other combat type by its own name.
		return combatType == CombatType.Normal ? mapType.ToString() : combatType.ToString();
	}

	public static string GetLegendItemAttributeString(LegendType legendType)
	{
		return legendType.ToString();
	}

	/// <summary>"Lv.10" of a required level; fine is false when the player is below it.</summary>
	public static string RequireLvCheck(int requireLevel, int playerLevel, out bool fine, ItemCategory category)
	{
		// The text is the same whether or not the level is met, so the caller uses fine to pick a
		// colour.
		fine = playerLevel >= requireLevel;
		return Util.MakeReadableLevel(requireLevel);
	}

	/// <summary>The level with the part of the next one reached, as a percent ("35.20%").</summary>
	public static string GetLevelProgressTxt(ClassID classID, Level level, Exp exp)
	{
		// Example: a real number of 12.352 at level 12 gives 0.352 × 100, shown as "35.20%".
		float real = LevelTable.ExpToRealNumber(classID, level, exp);
		return ((real - level.RawValue) * 100f).ToString("0.00") + "%";
	}

	/// <summary>A mail's text: the UI text of its string index with the value put in.</summary>
	public static string StringIndexToString(int stringIndex, string value)
	{
		// IsDefined checks the number against the enum's members. An index with no member shows
		// the raw value unchanged.
		if (Enum.IsDefined(typeof(UIStringDatas.StringData), stringIndex))
		{
			return UIStringDatas.GetStringData((UIStringDatas.StringData)stringIndex, value);
		}
		return value;
	}

	public static string MailTypeToString(MailType mailType, int value)
	{
		return string.Format("{0} {1}", mailType, value);
	}

	public static ProductName ProductTypeToString(ProductType productType, int value)
	{
		ProductName name = new ProductName();
		// For currencies, value is the amount. For ItemBox and PackageItem, value is a table ID
		// and the count is 1.
		switch (productType)
		{
			case ProductType.Gold:
				name.Name = UIStringDatas.GetStringData(UIStringDatas.StringData.Gold);
				name.Count = value;
				break;
			case ProductType.Gem:
				name.Name = UIStringDatas.GetStringData(UIStringDatas.StringData.Gem);
				name.Count = value;
				break;
			case ProductType.HonorPoint:
				name.Name = UIStringDatas.GetStringData(UIStringDatas.StringData.HonorPoint);
				name.Count = value;
				break;
			case ProductType.ItemBox:
				ItemInfo item = ItemTable.GetItemInfo(new ItemTableID(value));
				// An ID missing from its table shows the ID number as the name.
				name.Name = item != null ? item.Name : value.ToString();
				// An empty grade makes MakeString leave out the bracketed grade.
				name.Grade = item != null ? item.Grade.ToString() : string.Empty;
				name.Count = 1;
				break;
			case ProductType.PackageItem:
				PackageItemInfo package = PackageItemTable.Get(value);
				name.Name = package != null ? package.Name : value.ToString();
				name.Count = 1;
				break;
			default:
				name.Name = productType.ToString();
				name.Count = value;
				break;
		}
		return name;
	}

	#endregion

	#region icons

	public static string ClassIDToClassIcon(ClassID classID)
	{
		return "class_icon_" + classID.RawValue;
	}

	public static string GetPCJobTextureName(int classID)
	{
		return "pc_job_" + classID;
	}

	public static string GetIconTextureSpriteByClassID(int classID)
	{
		return "portrait_" + classID;
	}

	public static string GetItemGradeSpriteName(InventoryItem item)
	{
		// The grade name is lowercased as it stands, so SSS_2 gives "grade_sss_2".
		return item.Info != null ? "grade_" + item.Info.Grade.ToString().ToLower() : string.Empty;
	}

	public static string PurchaseTypeToIconImageString(PurchaseType purchaseType)
	{
		return "icon_" + purchaseType.ToString().ToLower();
	}

	public static string ProductTypeToIcon(ProductType productType, int value)
	{
		// Item boxes show the item's own icon, or an empty name when the ID is not in the table.
		if (productType == ProductType.ItemBox)
		{
			ItemInfo item = ItemTable.GetItemInfo(new ItemTableID(value));
			return item != null ? item.IconID : string.Empty;
		}
		return "icon_" + productType.ToString().ToLower();
	}

	/// <summary>The icon of a mission reward: a package shows its own icon, the other kinds their kind's.</summary>
	public static string MissionRewardTypeToIcon(RewardType rewardType, int rewardCount)
	{
		// For packages, the rewardCount argument holds the package ID.
		if (rewardType == RewardType.PackageItem)
		{
			PackageItemInfo package = PackageItemTable.Get(rewardCount);
			return package != null ? package.IconURL : string.Empty;
		}
		return "icon_" + rewardType.ToString().ToLower();
	}

	public static string GetSpriteNameByMissionRewardInfo(RewardType rewardType, int reward)
	{
		return MissionRewardTypeToIcon(rewardType, reward);
	}

	#endregion

	#region values

	/// <summary>The price after a running sale event of that kind (the event's value is the discount percent).</summary>
	public static int GetCostWithCheckEvent(ServerEventType eventType, int cost)
	{
		// With no matching event found, the price is unchanged.
		EventInfoManager.Element running = Engine.Instance.EventInfoManager.FindElement(eventType);
		if (running == null)
		{
			return cost;
		}
		// The multiplication comes before the division, and the discount truncates: cost 999 at 15
		// gives 14985 / 100 = 149 off, so 850.
		return cost - cost * running.m_eventInfo.Value / 100;
	}

	public static bool IsPossiblePurchase(PurchaseType purchaseType, int count)
	{
		return Engine.Instance.InventoryManager.CanBuy(count, purchaseType, false, null);
	}

	/// <summary>Red when the player's value is below the recommended one, white otherwise.</summary>
	public static Color TextColorChanger(int recommend, int value)
	{
		return value < recommend ? new Color(1f, 0f, 0f, 1f) : new Color(1f, 1f, 1f, 1f);
	}

	public static Color GetLegendItemLightColor(LegendType legendType)
	{
		// Colours repeat every four enum values, so values 0 and 4 both give red.
		switch ((int)legendType % 4)
		{
			case 0: return new Color(1f, 0.2f, 0.2f, 1f);
			case 1: return new Color(0.3f, 0.5f, 1f, 1f);
			case 2: return new Color(0.3f, 1f, 0.4f, 1f);
			default: return new Color(1f, 0.9f, 0.3f, 1f);
		}
	}

	/// <summary>The sealed book's socket (0, 1, 2) a stone kind goes into.</summary>
	public static int GetSealSocketTypeIndexByStackItemType(StackItemType stackItemType)
	{
		// A stone kind not in the array gives -1.
		return Array.IndexOf(s_sealStoneTypes, stackItemType);
	}

	public static StackItemType GetStackItemTypeBySocketIndex(int socketIndex)
	{
		// A socket index outside 0 to 2 throws IndexOutOfRangeException.
		return s_sealStoneTypes[socketIndex];
	}

	/// <summary>
	/// The order here is the socket order, so reordering it changes both lookups.
	/// </summary>
	private static readonly StackItemType[] s_sealStoneTypes = { StackItemType.Rune, StackItemType.SpecialRune, StackItemType.SpecialStone };

	#endregion

	#region reward slots

	public static GachaData ItemInfoToGachaRendererData(InventoryItem item)
	{
		// Equipment slots pass a stack count of 0.
		return ItemGachaData(item.Info, item.ItemTableID.RawValue, 0);
	}

	public static GachaData ItemInfoToGachaRendererData(StackInventoryItem item)
	{
		return StackItemGachaData(item.Info, item.StackItemTableID.RawValue, item.Count);
	}

	public static GachaData ItemInfoToGachaRendererData(GachaResult result)
	{
		// For Item and Stack_Item, result.Value is a table ID, looked up to fill grade and icon.
		if (result.GachaType == GachaType.Item)
		{
			return ItemGachaData(ItemTable.GetItemInfo(new ItemTableID(result.Value)), result.Value, result.StackCount);
		}
		if (result.GachaType == GachaType.Stack_Item)
		{
			return StackItemGachaData(StackItemTable.GetInfo(new StackItemTableID(result.Value)), result.Value, result.StackCount);
		}
		// Every other gacha type gets no grade, and its icon is "icon_" plus its lowercased type
		// name.
		GachaData data = new GachaData();
		data.gachaType = result.GachaType;
		data.number = result.Value;
		data.stackCount = result.StackCount;
		data.iconURL = "icon_" + result.GachaType.ToString().ToLower();
		return data;
	}

	/// <summary>An item's slot; an unknown item (null info) keeps the default grade and icon.</summary>
	private static GachaData ItemGachaData(ItemInfo info, int number, int stackCount)
	{
		GachaData data = new GachaData();
		data.gachaType = GachaType.Item;
		data.itemInfo = info;
		data.number = number;
		data.stackCount = stackCount;
		// An unknown item keeps GachaData's default grade and icon.
		if (info != null)
		{
			data.itemGrade = info.Grade;
			data.iconURL = info.IconID;
		}
		return data;
	}

	/// <summary>A stack item's slot; an unknown item (null info) keeps the default grade and icon.</summary>
	private static GachaData StackItemGachaData(StackItemInfo info, int number, int stackCount)
	{
		GachaData data = new GachaData();
		data.gachaType = GachaType.Stack_Item;
		data.stackItemInfo = info;
		data.number = number;
		data.stackCount = stackCount;
		// As for items, a missing table entry leaves grade and icon at their defaults.
		if (info != null)
		{
			data.itemGrade = info.Grade;
			data.iconURL = info.IconID;
		}
		return data;
	}

	#endregion
}

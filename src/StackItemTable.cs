/*
 * Defines the in-memory record for stackable items and a static table that loads these records
 * from CSV and answers lookups. For each row, StackItemTable.Load turns the three guide map
 * columns into an array without -1 entries, picks the option category from the item category, and
 * builds a StackItemInfo, which resolves its unique option once in its constructor. Records are
 * keyed by StackItemTableID in one static dictionary. GetInfo looks up by key, while the type,
 * grade and category queries scan all values. Load only adds, so Clear must run before the data is
 * loaded again, or a repeated ID reaches Dictionary.Add and throws.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Script.Common;
using Assets.Script.Engine;
using Assets.Script.Engine.Option;
using UnityEngine;

public class StackItemInfo
{
	/// <summary>
	/// Copies each argument into its property, then resolves UniqueOption from OptionTable. The
	/// lookup happens only here, not on each read of UniqueOption.
	/// </summary>
	public StackItemInfo(string name, StackItemTableID id, string iconID, StackItemCategory stackItemCategory, StackItemType stackItemType
		, GradeType grade, int regionID, OptionTableID uniqueOptionID, int price, int appendGold, int removeGold, int upgradeHonorPoint
		, int upgradeStackItemTableID, int gachaID, int stageOptionTableID, int itemUpgradeExp, int itemUpgradeGold, int itemChangeGold
		, string itemDesc, int kingdomstoneExp, int producedId, int[] guidMapIds, int gemPrice, int upgradeGold)
	{
		Name = name;
		ID = id;
		IconID = iconID;
		StackItemCategory = stackItemCategory;
		StackItemType = stackItemType;
		Grade = grade;
		RegionID = regionID;
		UniqueOptionID = uniqueOptionID;
		Price = price;
		AppendGold = appendGold;
		RemoveGold = removeGold;
		UpgradeHonorPoint = upgradeHonorPoint;
		UpgradeStackItemTableID = upgradeStackItemTableID;
		GachaID = gachaID;
		StageOptionTableID = stageOptionTableID;
		ItemUpgradeExp = itemUpgradeExp;
		ItemUpgradeGold = itemUpgradeGold;
		ItemChangeGold = itemChangeGold;
		ItemDesc = itemDesc;
		KingdomStoneExp = kingdomstoneExp;
		ProducedId = producedId;
		GuidMapIDs = guidMapIds;
		GemPrice = gemPrice;
		UpgradeGold = upgradeGold;

		UniqueOption = OptionTable.GetInfo(uniqueOptionID);
	}

	public string Name { get; private set; }
	public StackItemTableID ID { get; private set; }
	public string IconID { get; private set; }
	public StackItemCategory StackItemCategory { get; private set; }
	public StackItemType StackItemType { get; private set; }
	public GradeType Grade { get; private set; }
	public int RegionID { get; private set; }
	public OptionTableID UniqueOptionID { get; private set; }
	public OptionTableInfo UniqueOption { get; private set; }
	public int Price { get; private set; }
	public int GemPrice { get; private set; }
	public int AppendGold { get; private set; }
	public int RemoveGold { get; private set; }
	public int UpgradeHonorPoint { get; private set; }
	public int UpgradeStackItemTableID { get; private set; }
	public int GachaID { get; private set; }
	public int StageOptionTableID { get; private set; }
	public int ItemUpgradeExp { get; private set; }
	public int ItemUpgradeGold { get; private set; }
	public int ItemChangeGold { get; private set; }
	public string ItemDesc { get; private set; }
	public int KingdomStoneExp { get; private set; }
	public int ProducedId { get; private set; }
	public int[] GuidMapIDs { get; private set; }
	public int UpgradeGold { get; private set; }

	/// <summary>
	/// True only for the four weapon level-up stone tiers. The armor and accessory checks below
	/// follow the same pattern for their own four tiers.
	/// </summary>
	public bool IsWeaponLevelUpStone()
	{
		return StackItemType == StackItemType.WeaponLevelupStone1 ||
				StackItemType == StackItemType.WeaponLevelupStone2 ||
				StackItemType == StackItemType.WeaponLevelupStone3 ||
				StackItemType == StackItemType.WeaponLevelupStone4;
	}

	public bool IsArmorLevelUpStone()
	{
		return StackItemType == StackItemType.ArmorLevelupStone1 ||
				StackItemType == StackItemType.ArmorLevelupStone2 ||
				StackItemType == StackItemType.ArmorLevelupStone3 ||
				StackItemType == StackItemType.ArmorLevelupStone4;
	}

	public bool IsAccessoryLevelUpStone()
	{
		return StackItemType == StackItemType.AccessoryLevelupStone1 ||
				StackItemType == StackItemType.AccessoryLevelupStone2 ||
				StackItemType == StackItemType.AccessoryLevelupStone3 ||
				StackItemType == StackItemType.AccessoryLevelupStone4;
	}

	/// <summary>
	/// Decides whether this item appears under a category filter. All shows every item and an exact
	/// match shows, and two filters also take in a second category. For example, a Buff item shows
	/// under the Potion filter and a Material item shows under SealStone, but a Potion item does
	/// not show under Buff.
	/// </summary>
	public bool ShouldShow(StackItemCategory categoryFilter)
	{
		if (categoryFilter == StackItemCategory.All || StackItemCategory == categoryFilter)
		{
			return true;
		}
		if (categoryFilter == StackItemCategory.Potion && StackItemCategory == StackItemCategory.Buff)
		{
			return true;
		}
		if (categoryFilter == StackItemCategory.SealStone && StackItemCategory == StackItemCategory.Material)
		{
			return true;
		}
		return false;
	}
}

public static class StackItemTable
{
	private const string _Name = "Name";
	private const string _Id = "Id";
	private const string _Icon_ID = "Icon_ID";
	private const string _StackItemCategory = "StackItemCategory";
	private const string _StackItemType = "StackItemType";
	private const string _Grade = "Grade";
	private const string _Region_ID = "Region_ID";
	private const string _UniqueOption_ID = "UniqueOption_ID";
	private const string _Price = "Price";
	private const string _AppendGold = "AppendGold";
	private const string _RemoveGold = "RemoveGold";
	private const string _UpgradeHonorPoint = "UpgradeHonorPoint";
	private const string _UpgradeStackItemTableID = "UpgradeStackItemTableID";
	private const string _GachaID = "GachaID";
	private const string _StageOptionTableID = "StageOptionTableID";
	private const string _ItemUpgradeEXP = "ItemUpgrade_Exp";
	private const string _ItemUpgradeGold = "ItemUpgrade_Gold";
	private const string _ItemChangeGold = "ChangeGold";
	private const string _ItemDesc = "Item_Desc";
	private const string _KingdomstineExp = "KingdomStoneExp";
	private const string _Produced_ID = "Produced_ID";
	private const string _Guide_MapID_1 = "Guide_MapID_1";
	private const string _Guide_MapID_2 = "Guide_MapID_2";
	private const string _Guide_MapID_3 = "Guide_MapID_3";
	private const string _GemPrice = "GemPrice";
	private const string _UpgradeGold = "UpgradeGold";

	/// <summary>
	/// Single store for every loaded item, keyed by table ID. Every query below reads from this
	/// dictionary.
	/// </summary>
	private static readonly Dictionary<StackItemTableID, StackItemInfo> m_infos = new Dictionary<StackItemTableID, StackItemInfo>();

	// StackItem.csv 컬럼과 1:1 매칭 되어야함.
	public static string[] ColumnNames
	{
		get
		{
			return new string[]
			{
				_Name, _Id, _Icon_ID, _StackItemCategory, _StackItemType, _Grade, _Region_ID,
				_UniqueOption_ID, _Price, _AppendGold, _RemoveGold, _UpgradeHonorPoint,
				_UpgradeStackItemTableID, _GachaID, _StageOptionTableID, _ItemUpgradeEXP,
				_ItemUpgradeGold, _ItemChangeGold, _ItemDesc,
				_KingdomstineExp, _Produced_ID,
				_Guide_MapID_1, _Guide_MapID_2, _Guide_MapID_3,
				_GemPrice, _UpgradeGold
			};
		}
	}

	/// <summary>
	/// Every column is read through the plain getters, with no fallback values. Each row's ID must
	/// be unique across the load.
	/// </summary>
	public static void Load(Stream stream)
	{
		CSVData data = CSVLoader.Load( stream, ',' );
		for (int row = 0; row < data.RowCount; ++row)
		{
			CSVRow rowData = data.GetRow( row );

			string name = rowData.GetString(_Name);
			var id = new StackItemTableID( rowData.GetInt(_Id) );
			string iconID = rowData.GetString(_Icon_ID);
			var stackItemCategory = rowData.GetEnum<StackItemCategory>(_StackItemCategory);
			var stackItemType = rowData.GetEnum<StackItemType>(_StackItemType);
			var grade = rowData.GetEnum<GradeType>(_Grade);
			int regionID = rowData.GetInt(_Region_ID);
			// UniqueOption_ID holds only the number. The category half of the OptionTableID comes
			// from GetOptionCategory further down.
			int uniqueOptionID = rowData.GetInt(_UniqueOption_ID);
			int price = rowData.GetInt(_Price);
			int appendGold = rowData.GetInt(_AppendGold);
			int removeGold = rowData.GetInt(_RemoveGold);
			int upgradeHonorPoint = rowData.GetInt(_UpgradeHonorPoint);
			int upgradeStackItemTableID = rowData.GetInt(_UpgradeStackItemTableID);
			int gachaID = rowData.GetInt(_GachaID);
			int stageOptionTableID = rowData.GetInt(_StageOptionTableID);
			int itemUpgradeEXP = rowData.GetInt(_ItemUpgradeEXP);
			int itemUpgradeGold = rowData.GetInt(_ItemUpgradeGold);
			int itemChangeGold = rowData.GetInt(_ItemChangeGold);
			string itemDesc = rowData.GetString(_ItemDesc);
			int kingdomStoneExp = rowData.GetInt(_KingdomstineExp);
			int producedId = rowData.GetInt(_Produced_ID);
			int gemPrice = rowData.GetInt(_GemPrice);
			int upgradeGold = rowData.GetInt(_UpgradeGold);

			// Guide slots stored as -1 are dropped, so the resulting array holds zero to three
			// IDs.
			int[] guildMapIds = ConvertIntArr( rowData.GetInt(_Guide_MapID_1)
												, rowData.GetInt(_Guide_MapID_2)
												, rowData.GetInt(_Guide_MapID_3));

			var stackItemInfo = new StackItemInfo
				(
					name,
					id,
					iconID,
					stackItemCategory,
					stackItemType,
					grade,
					regionID,
					new OptionTableID(GetOptionCategory(stackItemCategory), uniqueOptionID),
					price,
					appendGold,
					removeGold,
					upgradeHonorPoint,
					upgradeStackItemTableID,
					gachaID,
					stageOptionTableID,
					itemUpgradeEXP,
					itemUpgradeGold,
					itemChangeGold,
					itemDesc,
					kingdomStoneExp,
					producedId,
					guildMapIds,
					gemPrice,
					upgradeGold
				);
			// Dictionary.Add on the next line throws ArgumentException for a repeated ID, so each
			// ID may appear only once per load.
			TableUtil.KeyCheck("StackItemTable", row, m_infos, stackItemInfo.ID);
			m_infos.Add(stackItemInfo.ID, stackItemInfo);
		}
	}

	/// <summary>
	/// Keeps the inputs in their given order and skips every -1. For example, (101, -1, 205) gives
	/// [101, 205], and three -1 values give an empty array.
	/// </summary>
	private static int[] ConvertIntArr(params int[] ids)
	{
		var arrMapIds = new List<int>();
		for (int i = 0; i < ids.Length; ++i)
		{
			if (ids[i] != -1)
			{
				arrMapIds.Add(ids[i]);
			}
		}
		return arrMapIds.ToArray();
	}

	/// <summary>
	/// Buff and Potion items take their unique option from the Stage category. Every other item
	/// category uses Item.
	/// </summary>
	private static OptionTableID.OptionCat GetOptionCategory(StackItemCategory category)
	{
		if (category == StackItemCategory.Buff || category == StackItemCategory.Potion)
		{
			return OptionTableID.OptionCat.Stage;
		}
		else
		{
			return OptionTableID.OptionCat.Item;
		}
	}

	/// <summary>
	/// On a miss, TryGetValue leaves info null, so the ID is logged through Util.EditorDebugModeLog
	/// and null is returned. Callers must check the result.
	/// </summary>
	public static StackItemInfo GetInfo(StackItemTableID id)
	{
		StackItemInfo info;
		if (!m_infos.TryGetValue(id, out info))
		{
			Util.EditorDebugModeLog("Can not Find StackItemInfo. ItemStackID: " + id);
		}
		return info;
	}

	/// <summary>
	/// Copies the values and returns the first item of the given type in the dictionary's
	/// enumeration order, or null when none matches. When several items share a type, that order
	/// decides which one is returned.
	/// </summary>
	public static StackItemInfo GetStackItemInfo(StackItemType itemType)
	{
		StackItemInfo info = null;
		var infos = m_infos.Values.ToArray();
		for (int i = 0; i < infos.Length; ++i)
		{
			if (infos[i].StackItemType == itemType)
			{
				info = infos[i];
				break;
			}
		}
		return info;
	}

	/// <summary>
	/// Same scan as GetStackItemInfo, but it collects every item of the type. The result is an
	/// empty array when none match.
	/// </summary>
	public static StackItemInfo[] GetStackItemInfos(StackItemType itemType)
	{
		var list = new List<StackItemInfo>();
		var infos = m_infos.Values.ToArray();
		for (int i = 0; i < infos.Length; ++i)
		{
			if (infos[i].StackItemType == itemType)
			{
				list.Add(infos[i]);
			}
		}
		return list.ToArray();
	}

	/// <summary>
	/// Maps a gear category to the stackable materials its disassembly can yield, sorted by grade.
	/// Accessory, WeaponGear and DefenceGear use their four level-up stone tiers, and Costume and
	/// Pet use one material type each. Any other category logs through Debug.LogError and returns
	/// an empty array.
	/// </summary>
	public static StackItemInfo[] GetDisassembleResultStackItemInfos(ItemCategory category)
	{
		switch (category)
		{
			case ItemCategory.Accessory:
				return GetStackItemInfosByGradeOrder(
				   StackItemType.AccessoryLevelupStone1,
				   StackItemType.AccessoryLevelupStone2,
				   StackItemType.AccessoryLevelupStone3,
				   StackItemType.AccessoryLevelupStone4);
			case ItemCategory.Costume:
				return GetStackItemInfosByGradeOrder(
				   StackItemType.CostumeSkein);
			case ItemCategory.Pet:
				return GetStackItemInfosByGradeOrder(
				   StackItemType.PetUpgradeMaterial);
			case ItemCategory.WeaponGear:
				return GetStackItemInfosByGradeOrder(
				   StackItemType.WeaponLevelupStone1,
				   StackItemType.WeaponLevelupStone2,
				   StackItemType.WeaponLevelupStone3,
				   StackItemType.WeaponLevelupStone4);
			case ItemCategory.DefenceGear:
				return GetStackItemInfosByGradeOrder(
				   StackItemType.ArmorLevelupStone1,
				   StackItemType.ArmorLevelupStone2,
				   StackItemType.ArmorLevelupStone3,
				   StackItemType.ArmorLevelupStone4);
			default:
				Debug.LogError("Disassembling item that can not disassemble. ItemCategory: " + category);
				return new StackItemInfo[0];
		}
	}

	/// <summary>
	/// Collects items whose type appears in itemTypes, then sorts them by the integer value of
	/// Grade, so the order of itemTypes does not set the output order. A type listed twice adds its
	/// items twice. List.Sort is not stable, so items of equal grade may come back in any order.
	/// </summary>
	public static StackItemInfo[] GetStackItemInfosByGradeOrder(params StackItemType[] itemTypes)
	{
		var list = new List<StackItemInfo>();
		var infos = m_infos.Values.ToArray();
		for (int i = 0; i < infos.Length; ++i)
		{
			foreach (var itemType in itemTypes)
			{
				if (infos[i].StackItemType == itemType)
				{
					list.Add(infos[i]);
				}
			}
		}
		list.Sort((x, y) => ((int)x.Grade).CompareTo((int)y.Grade));
		return list.ToArray();
	}

	/// <summary>
	/// Returns the first item of the category whose grade is one step above the given one, in the
	/// dictionary's enumeration order, or null when none matches.
	/// </summary>
	public static StackItemInfo GetNextGradeItemInfo(GradeType grade, StackItemCategory category)
	{
		StackItemInfo info = null;
		// Enum arithmetic adds 1 to the underlying value without a range check. For example, a
		// grade with underlying value 2 searches for value 3, and a grade with no successor simply
		// finds no item.
		GradeType nextGrade = grade + 1;
		foreach (var pair in m_infos)
		{
			if (pair.Value.StackItemCategory == category && pair.Value.Grade == nextGrade)
			{
				info = pair.Value;
				break;
			}
		}
		return info;
	}

	/// <summary>
	/// Empties the table, which must happen before Load is called again.
	/// </summary>
	public static void Clear()
	{
		m_infos.Clear();
	}
}

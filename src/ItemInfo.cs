using Assets.Script.Engine;
using Assets.Script.Engine.Option;
using ServerLibrary.Packets;

/// <summary>
/// An item of ItemTable: columns ID, Name, ItemDesc, IconID, Type (an ItemType), Category and
/// NativeCategory (ItemCategory names), Grade, RegionID, ClassID (-1: any class), RequireLv,
/// MinValue, MaxValue, SocketCount, ElitePrefixIndex, UniqueOption (an item option id, -1:
/// none), KingdomStoneID, DisassembleID (-1: none), CanUpgrade, CanLevelUp (0/1) and
/// ProducedGroupIDs (ids split by '|', -1: none).
/// </summary>
public class ItemInfo
{
	public ItemTableID ID;
	public string Name;
	public string ItemDesc;
	public string IconID;
	public ItemType Type;
	public ItemCategory Category;
	public ItemCategory NativeCategory;
	public GradeType Grade;
	public int RegionID;
	public ClassID ClassID;
	public int RequireLv;
	public int MinValue;
	public int MaxValue;
	public int SocketCount;
	public int ElitePrefixIndex;
	public OptionTableID UniqueOptionID;
	public int KingdomStoneID;
	public int DisassembleID;
	public bool CanUpgrade;
	public bool CanLevelUp;
	public int[] ProducedGroupIDs;

	public ItemInfo(CSVRow row)
	{
		ID = new ItemTableID(row.GetInt("ID"));
		Name = row.SafeGetString("Name");
		ItemDesc = row.SafeGetString("ItemDesc");
		IconID = row.SafeGetString("IconID");
		Type = row.GetEnum<ItemType>("Type");
		Category = row.SafeGetEnum("Category", ItemCategory.Gear);
		NativeCategory = row.SafeGetEnum("NativeCategory", Category);
		Grade = row.GetEnum<GradeType>("Grade");
		RegionID = row.SafeGetInt("RegionID");
		ClassID = new ClassID(row.SafeGetInt("ClassID", -1));
		RequireLv = row.SafeGetInt("RequireLv");
		MinValue = row.SafeGetInt("MinValue");
		MaxValue = row.SafeGetInt("MaxValue");
		SocketCount = row.SafeGetInt("SocketCount");
		ElitePrefixIndex = row.SafeGetInt("ElitePrefixIndex");
		int uniqueOption = row.SafeGetInt("UniqueOption", -1);
		UniqueOptionID = uniqueOption < 0 ? OptionTableID.Invalid : new OptionTableID(OptionTableID.OptionCat.Item, uniqueOption);
		KingdomStoneID = row.SafeGetInt("KingdomStoneID", -1);
		DisassembleID = row.SafeGetInt("DisassembleID", -1);
		CanUpgrade = row.SafeGetInt("CanUpgrade") == 1;
		CanLevelUp = row.SafeGetInt("CanLevelUp") == 1;
		ProducedGroupIDs = ParseIDs(row.SafeGetString("ProducedGroupIDs"));
	}

	/// <summary>"3|5|8" as ids; { -1 } for none.</summary>
	public static int[] ParseIDs(string text)
	{
		System.Collections.Generic.List<int> ids = CSVRow.ParseList<int>(text, int.TryParse);
		return ids.Count > 0 ? ids.ToArray() : new[] { -1 };
	}

	/// <summary>The item's own option; null when it has none.</summary>
	public OptionTableInfo UniqueOption
	{
		get { return UniqueOptionID == OptionTableID.Invalid ? null : OptionTable.GetInfo(UniqueOptionID); }
	}

	public ItemGradeKey GetGradeKey()
	{
		return new ItemGradeKey(Type, Grade, RegionID);
	}
}

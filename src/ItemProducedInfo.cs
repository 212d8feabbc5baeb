using System.Collections.Generic;
using ServerLibrary.Packets;

/// <summary>
/// A row of ItemProducedTable: what a making gives and takes. Columns ItemProducedID,
/// ProducedType, Tap (its tab, 1-based), TabName, Title, FrontExplanation, Icon, LegendType,
/// RewardID (the item made), NeedType (a PurchaseType) and NeedCount (its price), NeedGold,
/// SelectDynamicOptionCount, DynamicValues (option ids split by '|') and up to MaxMaterials
/// pairs Material{n} (a stack item id), MaterialCount{n}.
/// </summary>
public class ItemProducedInfo
{
	public const int MaxMaterials = 6;

	public int ItemProducedID;
	public ProducedType ProducedType;
	public int Tap;
	public string TabName;
	public string Title;
	public string FrontExplanation;
	public string Icon;
	public LegendType LegendType;
	public int RewardID;
	public PurchaseType NeedType;
	public int NeedCount;
	public int NeedGold;
	public int SelectDynamicOptionCount;
	public int[] DynamicValues;
	public ProduceMaterialData[] StackMaterials;

	public ItemProducedInfo(CSVRow row)
	{
		ItemProducedID = row.GetInt("ItemProducedID");
		ProducedType = row.GetEnum<ProducedType>("ProducedType");
		Tap = row.SafeGetInt("Tap", 1);
		TabName = row.SafeGetString("TabName");
		Title = row.SafeGetString("Title");
		FrontExplanation = row.SafeGetString("FrontExplanation");
		Icon = row.SafeGetString("Icon");
		LegendType = row.SafeGetEnum("LegendType", default(LegendType));
		RewardID = row.SafeGetInt("RewardID");
		NeedType = row.SafeGetEnum("NeedType", PurchaseType.Gold);
		NeedCount = row.SafeGetInt("NeedCount");
		NeedGold = row.SafeGetInt("NeedGold");
		SelectDynamicOptionCount = row.SafeGetInt("SelectDynamicOptionCount");
		DynamicValues = ItemInfo.ParseIDs(row.SafeGetString("DynamicValues"));
		List<ProduceMaterialData> materials = new List<ProduceMaterialData>();
		for (int i = 1; i <= MaxMaterials; ++i)
		{
			int material = row.SafeGetInt("Material" + i, -1);
			if (material >= 0)
			{
				materials.Add(new ProduceMaterialData(new StackItemTableID(material), row.SafeGetInt("MaterialCount" + i)));
			}
		}
		StackMaterials = materials.ToArray();
	}
}

/*
 * Loads the costume shop CSV into a static map from shop id to CostumeRewardInfo. Each row names a
 * count of numbered costume groups and a count of numbered stack item columns, and Load reads only
 * that many suffixed columns. Clear empties the map, which has to happen before the same ids can
 * be loaded again.
 */
using System.Collections.Generic;
using System.IO;
using Assets.Script.Engine;

public static class ShopInformationTable
{
	private const string _ShopID = "Shop_ID";

	private const string _GroupID = "Costume_Group_";

	private const string _MinItemID = "Min_Item_ID_";

	private const string _MaxItemID = "Max_Item_ID_";

	private const string _ShopCount = "Shop_Count";

	private const string _StackItemCount = "StackItem_Count";

	private const string _StackItemID = "StackItem_ID_";

	private const string _IsAllReceive = "IsAllReceive";

	private const string _PrevImageURL = "PrevImageURL";

	private const string _ThumImageURL = "ThumbURL";

	private static Dictionary<int, CostumeRewardInfo> m_elements = new Dictionary<int, CostumeRewardInfo>();

	/// <summary>
	/// Each access returns a new array. The suffixed names are prefixes to which Load appends 1, 2,
	/// and so on.
	/// </summary>
	public static string[] CostumeShopInformationTableColumnName => new string[10] { "Shop_ID", "Costume_Group_", "Min_Item_ID_", "Max_Item_ID_", "Shop_Count", "StackItem_Count", "StackItem_ID_", "IsAllReceive", "PrevImageURL", "ThumbURL" };

	public static void Load(Stream stream)
	{
		CSVData cSVData = CSVLoader.Load(stream, ',');
		for (int i = 0; i < cSVData.RowCount; i++)
		{
			CSVRow row = cSVData.GetRow(i);
			int @int = row.GetInt("Shop_ID");
			int int2 = row.GetInt("Shop_Count");
			Dictionary<int, List<CostumePackageInfo>> dictionary = new Dictionary<int, List<CostumePackageInfo>>();
			// Entries that share a Costume_Group_ value are gathered into one list, in column
			// order. Rows whose groups are 5, 5 and 7 give key 5 with two entries and key 7 with
			// one.
			for (int j = 1; j <= int2; j++)
			{
				int int3 = row.GetInt("Costume_Group_" + j);
				int int4 = row.GetInt("Min_Item_ID_" + j);
				int int5 = row.GetInt("Max_Item_ID_" + j);
				CostumePackageInfo costumePackageInfo = new CostumePackageInfo();
				costumePackageInfo.MinItemInfo = int4;
				costumePackageInfo.MaxItemInfo = int5;
				List<CostumePackageInfo> value = null;
				if (!dictionary.TryGetValue(int3, out value))
				{
					value = new List<CostumePackageInfo>();
					dictionary.Add(int3, value);
				}
				value.Add(costumePackageInfo);
			}
			List<int> list = new List<int>();
			int int6 = row.GetInt("StackItem_Count");
			// Ids are passed on unfiltered; CostumeRewardInfo drops ids below 1 and ids that
			// cannot be resolved.
			for (int k = 1; k <= int6; k++)
			{
				list.Add(row.GetInt("StackItem_ID_" + k));
			}
			string @string = row.GetString("PrevImageURL");
			string string2 = row.GetString("ThumbURL");
			// IsAllReceive is true only when the column holds exactly 1.
			CostumeRewardInfo value2 = new CostumeRewardInfo(@int, dictionary, list.ToArray(), row.GetInt("IsAllReceive") == 1, @string, string2);
			// Dictionary.Add throws on a repeated Shop_ID, whether it comes within one file or
			// from a second Load without Clear.
			m_elements.Add(@int, value2);
		}
	}

	public static CostumeRewardInfo Get(int shopID)
	{
		return Util.TryGetValue(m_elements, shopID);
	}

	public static void Clear()
	{
		m_elements.Clear();
	}
}

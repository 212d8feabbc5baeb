/*
 * Loads costume upgrade data from CSV into a dictionary keyed by item level and serves lookups on
 * it. Each row becomes a CostumeLevelInfo whose properties are set only by its constructor:
 * success rates, gold cost, item price and two material requirements. Get returns one level or
 * null. GetFirstLevelDownRate scans levels upward for the first one with a positive level-down
 * rate. Clear must run before reloading, because a repeated level throws on Add.
 */
using System.Collections.Generic;

public class CostumeLevelInfo
{
	/// <summary>
	/// Argument order matches ColumnNames after Item_Level, and Load passes the values in that
	/// order. Since every argument is an int, two swapped arguments still compile.
	/// </summary>
	public CostumeLevelInfo(int successRate, int blessSuccessRate, int blessSuccessRate2, int needLevelupGold, int addItemPrice, int needMaterial1Count, int needMaterial2StackItemId, int needMaterial2Count, int levelDownRate)
	{
		SuccessRate = successRate;
		BlessSuccessRate = blessSuccessRate;
		BlessSuccessRate2 = blessSuccessRate2;
		NeedLevelupGold = needLevelupGold;
		AddItemPrice = addItemPrice;
		NeedMaterial1Count = needMaterial1Count;
		NeedMaterial2StackItemID = needMaterial2StackItemId;
		NeedMaterial2Count = needMaterial2Count;
		LevelDownRate = levelDownRate;
	}

	public int SuccessRate { get; private set; }
	public int BlessSuccessRate { get; private set; }
	public int BlessSuccessRate2 { get; private set; }
	public int NeedLevelupGold { get; private set; }
	public int AddItemPrice { get; private set; }
	public int NeedMaterial1Count { get; private set; }
	public int NeedMaterial2StackItemID { get; private set; }
	public int NeedMaterial2Count { get; private set; }
	public int LevelDownRate { get; private set; }
}

public static class CostumeLevelTable
{
	private const string _Item_Level						= "Item_Level";
	private const string _Success_Rate						= "Success_Rate";
	private const string _BlessSuccess_Rate					= "Bless_Success_Rate";
	private const string _BlessSuccess_Rate2				= "Bless2_Success_Rate";
	private const string _Need_Levelup_Gold					= "Need_Levelup_Gold";
	private const string _Add_Item_Price					= "Add_Item_Price";
	private const string _Need_Material_1_Count				= "Need_Material_1_Count";
	private const string _Need_Material_2_StackItemID		= "Need_Material_2_StackItemID";
	private const string _Need_Material_2_Count			= "Need_Material_2_Count";
	private const string _LevelDown_Rate					= "LevelDown_Rate";

	private static readonly Dictionary<int, CostumeLevelInfo> m_elements = new Dictionary<int, CostumeLevelInfo>();

	/// <summary>
	/// A new array is built on each call.
	/// </summary>
	public static string[] ColumnNames { get { return new string[] { _Item_Level, _Success_Rate, _BlessSuccess_Rate, _BlessSuccess_Rate2, _Need_Levelup_Gold, _Add_Item_Price, _Need_Material_1_Count,
																	_Need_Material_2_StackItemID, _Need_Material_2_Count, _LevelDown_Rate }; } }

	public static void Load(System.IO.Stream stream)
	{
		CSVData csv = CSVLoader.Load(stream);

		for( int i = 0;  i < csv.RowCount; i++ )
		{
			CSVRow row = csv.GetRow(i);

			int itemLevel = row.GetInt(_Item_Level);
			CostumeLevelInfo info 
						= new CostumeLevelInfo(row.GetInt(_Success_Rate), row.GetInt(_BlessSuccess_Rate), row.GetInt(_BlessSuccess_Rate2), 
				                               row.GetInt(_Need_Levelup_Gold), row.GetInt(_Add_Item_Price), row.GetInt(_Need_Material_1_Count),
				                               row.GetInt(_Need_Material_2_StackItemID), row.GetInt(_Need_Material_2_Count), row.GetInt(_LevelDown_Rate));

			// Item_Level is the key and is not stored in the info, so callers must keep the level
			// they looked up.
			m_elements.Add(itemLevel, info);
		}
	}

	public static void Clear()
	{
		m_elements.Clear();
	}
	
	public static CostumeLevelInfo Get(int level)
	{
		CostumeLevelInfo costumeInfo;
		if (m_elements.TryGetValue(level, out costumeInfo))
		{
			return costumeInfo;
		}

		// Logs and returns null instead of throwing when the level is missing.
		Util.EditorDebugModeLog("Can not Find Coustume Level. Level : " + level);
		return null;
	}

	public static int GetFirstLevelDownRate()
	{
		// Reads m_elements by key for levels 0 through Count-1, so all of those levels must be
		// present. For example, with levels 0 to 5 loaded and rates 0, 0, 0, 5, 5, 10, it returns
		// 3. When no level in that range has a positive rate it returns 0, the same value returned
		// when level 0 is itself the first match.
		for (int i = 0; i < m_elements.Count; ++i)
		{
			if (m_elements[i].LevelDownRate > 0)
				return i;
		}

		return 0;
	}
}

/*
 * Maps a disassemble group and an item level to up to four material results read from CSV.
 * DisassembleKey gives value equality on that pair so it can key the dictionary. Load reads each
 * row's material slots in order until the first slot marked -1. When asked, DisassembleInfo pads
 * the stored results to exactly four entries, using (-1, 0) for empty slots. GetResultInfos and
 * GetMaterialCount both read through that padded view.
 */
using System.Collections.Generic;
using System.IO;
using ServerLibrary.Packets;

public class DisassembleKey
{
    public DisassembleKey(int id, ItemLevel level)
    {
        DisassembleID = id;
        ItemLevel = level;
    }

    public int DisassembleID { get; private set; }
    public ItemLevel ItemLevel { get; private set; }

    protected bool Equals(DisassembleKey other)
    {
        return DisassembleID == other.DisassembleID && ItemLevel == other.ItemLevel;
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj)) return false;
        if (ReferenceEquals(this, obj)) return true;
        // Requiring an exact type match means a key of a derived type never equals a base key,
        // which keeps Equals symmetric.
        if (obj.GetType() != GetType()) return false;
        return Equals((DisassembleKey) obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // Combines both parts; for example, ID 5 with RawValue 3 gives 5*397 = 1985, then 1985
            // ^ 3 = 1986. unchecked lets the multiply wrap around instead of throwing for large
            // IDs.
            int hashCode = DisassembleID;
            hashCode = (hashCode*397) ^ (int) ItemLevel.RawValue;
            return hashCode;
        }
    }
}

public struct DisassembleResultInfo
{
	public int TableID;
	public int Count;

	public DisassembleResultInfo(int tableID, int count)
	{
		TableID = tableID; 
		Count = count;
	}
}

public class DisassembleInfo
{
	private readonly DisassembleResultInfo[] m_resultItems;
	/// <summary>
	/// Filler for unused slots, with TableID -1 and Count 0.
	/// </summary>
	private static readonly DisassembleResultInfo Invalid = new DisassembleResultInfo(-1, 0);

	public DisassembleInfo(params DisassembleResultInfo[] infos)
	{
		m_resultItems = infos;
	}

	public DisassembleResultInfo[] ResultItems
	{
		get
		{
			// Only a four-entry array is returned as the stored array itself, so writing into it
			// changes the table. Shorter arrays get a fresh padded copy on each call; for example,
			// two materials give m0, m1, Invalid, Invalid.
			switch (m_resultItems.Length)
			{
                case 4 : return m_resultItems;
                case 3 : return new [] { m_resultItems[0], m_resultItems[1], m_resultItems[2], Invalid };
                case 2 : return new [] { m_resultItems[0], m_resultItems[1], Invalid, Invalid };
                case 1 : return new [] { m_resultItems[0], Invalid, Invalid, Invalid };
                      default : return new [] { Invalid, Invalid, Invalid, Invalid };
			}
		}
	}
}

public class DisassembleTable
{
	private const string _GroupID		= "Disassemble_Id";
	private const string _ItemLevel		= "Item_Level";

	private const string _MaterialStackItemId1	= "Low_Type";
	private const string _MaterialCount1		= "Low";
	private const string _MaterialStackItemId2	= "Middle_Type";
	private const string _MaterialCount2		= "Middle";
	private const string _MaterialStackItemId3	= "High_Type";
	private const string _MaterialCount3		= "High";
	private const string _MaterialStackItemId4	= "Special_Type";
	private const string _MaterialCount4		= "Special";
    private const int Invalid = -1;

	private static readonly Dictionary<DisassembleKey, DisassembleInfo> m_elements = new Dictionary<DisassembleKey, DisassembleInfo>();

	public static string[] ColumnNames {	get { 
		return new string[] { _GroupID, _ItemLevel, 
							  _MaterialStackItemId1, _MaterialCount1,
							  _MaterialStackItemId2, _MaterialCount2, 
							  _MaterialStackItemId3, _MaterialCount3, 
							  _MaterialStackItemId4, _MaterialCount4, 
		}; } }

	public static void Load(Stream stream)
	{
		CSVData csv = CSVLoader.Load(stream);
		
		for( int i = 0; i < csv.RowCount; i++ )
		{
			CSVRow row = csv.GetRow(i);

			// The level cell is narrowed to sbyte before the ItemLevel is built.
			ItemLevel level = new ItemLevel((sbyte)row.GetInt(_ItemLevel));
			var key = new DisassembleKey(row.GetInt(_GroupID), level);
			var value = new DisassembleInfo(LoadDisassembleResultInfo(row));
			
			m_elements.Add(key, value);
		}
	}

	/// <summary>
	/// The first slot is always kept, even when its ID is -1. Each later slot is read only if the
	/// slot before it was kept, so a -1 in Middle_Type yields one item even when High_Type is
	/// filled.
	/// </summary>
	private static DisassembleResultInfo[] LoadDisassembleResultInfo(CSVRow row)
	{
		var firstItem = new DisassembleResultInfo(row.GetInt(_MaterialStackItemId1), row.GetInt(_MaterialCount1));
		var secondItem = new DisassembleResultInfo(row.GetInt(_MaterialStackItemId2), row.GetInt(_MaterialCount2));

		if (secondItem.TableID == Invalid)
			return new [] { firstItem };

		var thirdItem = new DisassembleResultInfo(row.GetInt(_MaterialStackItemId3), row.GetInt(_MaterialCount3));

		if (thirdItem.TableID == Invalid)
			return new [] { firstItem, secondItem };

		var fourthItem = new DisassembleResultInfo(row.GetInt(_MaterialStackItemId4), row.GetInt(_MaterialCount4));

		if (fourthItem.TableID == Invalid)
			return new [] { firstItem, secondItem, thirdItem };

		return new [] { firstItem, secondItem, thirdItem, fourthItem };
	}

	public static DisassembleResultInfo[] GetResultInfos(DisassembleKey key)
	{
		if(m_elements.ContainsKey(key) == false)
		{
			// An unknown key yields an empty array, while a known key always yields four entries,
			// so callers must check Length before indexing.
			return new DisassembleResultInfo[0];
		}
		else
		{
			return m_elements[key].ResultItems;
		}
	}
	
	public static int[] GetMaterialCount(DisassembleKey key)
	{
		// The indexer throws KeyNotFoundException on an unknown key, unlike GetResultInfos.
		// Padding slots contribute 0; for example, two materials with counts 3 and 1 give 3, 1, 0,
		// 0.
		DisassembleInfo info = m_elements[key];

		int[] materials = new int[4];

		materials[0] = info.ResultItems[0].Count;
		materials[1] = info.ResultItems[1].Count;
		materials[2] = info.ResultItems[2].Count;
		materials[3] = info.ResultItems[3].Count;

		return materials;
	}

	public static void Clear()
	{
		m_elements.Clear();
	}
}

using System.Collections.Generic;
using System.IO;

/// <summary>Item groups: the item of a group for each player class (columns GroupID, ClassID, ItemID).</summary>
public static class ItemGroupTable
{
	private static readonly Dictionary<long, int> s_items = new Dictionary<long, int>();

	public static void Load(Stream stream)
	{
		s_items.Clear();
		CSVData data = CSVLoader.Load(stream, ',');
		for (int i = 0; i < data.RowCount; ++i)
		{
			CSVRow row = data.GetRow(i);
			s_items[Key(row.GetInt("GroupID"), row.GetInt("ClassID"))] = row.GetInt("ItemID");
		}
	}

	private static long Key(int groupID, int classID)
	{
		return ((long)groupID << 32) | (uint)classID;
	}

	/// <summary>The item table id of a group for a class; -1 when there is none.</summary>
	public static int Get(int groupID, int classID)
	{
		int itemID;
		return s_items.TryGetValue(Key(groupID, classID), out itemID) ? itemID : -1;
	}
}

using System.Collections.Generic;
using System.IO;
using ServerLibrary.Packets;
using Assets.Script.Engine;

/// <summary>The items of the game by item table id (one row an item, see ItemInfo).</summary>
public static class ItemTable
{
	private static readonly Dictionary<int, ItemInfo> s_infos = new Dictionary<int, ItemInfo>();

	public static void Load(Stream stream)
	{
		TableUtil.Load(stream, "ItemTable", s_infos, row => new ItemInfo(row), info => info.ID.RawValue);
	}

	public static ItemInfo GetItemInfo(ItemTableID id)
	{
		return TableUtil.Find(s_infos, id.RawValue);
	}

	/// <summary>The items of a kind and grade.</summary>
	public static List<ItemInfo> GetItemList(ItemType type, GradeType grade)
	{
		List<ItemInfo> list = new List<ItemInfo>();
		foreach (ItemInfo info in s_infos.Values)
		{
			if (info.Type == type && info.Grade == grade)
			{
				list.Add(info);
			}
		}
		return list;
	}
}

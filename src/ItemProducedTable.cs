using System.Collections.Generic;
using System.IO;
using Assets.Script.Engine;
using ServerLibrary.Packets;

/// <summary>
/// What can be made (see ItemProducedInfo), by produce id, and the making dialog's tabs: one a
/// produced type, at its position (1-based) with its name.
/// </summary>
public static class ItemProducedTable
{
	public class TabInfo
	{
		public int position;
		public string tabNameText;
		public readonly List<ItemProducedInfo> infos = new List<ItemProducedInfo>();
	}

	private static readonly Dictionary<int, ItemProducedInfo> s_infos = new Dictionary<int, ItemProducedInfo>();
	private static readonly Dictionary<ProducedType, TabInfo> s_tabs = new Dictionary<ProducedType, TabInfo>();

	public static void Load(Stream stream)
	{
		TableUtil.Load(stream, "ItemProducedTable", s_infos, row => new ItemProducedInfo(row), info => info.ItemProducedID);
		s_tabs.Clear();
		foreach (ItemProducedInfo info in s_infos.Values)
		{
			TabInfo tab;
			if (!s_tabs.TryGetValue(info.ProducedType, out tab))
			{
				tab = new TabInfo();
				tab.position = info.Tap;
				tab.tabNameText = info.TabName;
				s_tabs.Add(info.ProducedType, tab);
			}
			tab.infos.Add(info);
		}
	}

	public static Dictionary<ProducedType, TabInfo> GetAllDataByProdecedType()
	{
		return s_tabs;
	}

	public static ItemProducedInfo GetByProduceID(int id)
	{
		return TableUtil.Find(s_infos, id);
	}

	/// <summary>Whether the player has the materials and gold the making takes.</summary>
	public static bool IsPossibleMaking(int id)
	{
		ItemProducedInfo info = GetByProduceID(id);
		if (info == null)
		{
			return false;
		}
		InventoryManager inventory = Engine.Instance.InventoryManager;
		if (inventory.CurrentGold.RawValue < info.NeedGold)
		{
			return false;
		}
		foreach (ProduceMaterialData need in info.StackMaterials)
		{
			StackInventoryItem material = inventory.GetStackInventoryItem(need.StackItemId);
			if (material == null || material.Count < need.NeedCount)
			{
				return false;
			}
		}
		return true;
	}
}

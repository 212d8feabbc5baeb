using System;
using System.Collections.Generic;
using ServerLibrary.Packets;

/// <summary>
/// Groups the worn items (indexed by equipment slot, null for an empty slot) by their set prefix:
/// the prefix of the item's dynamic option group, or the elite prefix of its table entry.
/// </summary>
public static class ItemPrefixOptionCombiner
{
	public static PrefixSet[] GetPrefixSets(InventoryItem[] equippedBySlot)
	{
		return Combine(equippedBySlot, item =>
		{
			DynamicOptionGroupElement element = DynamicOptionGroupTable.GetElement(item.DynamicOptionGroupID);
			return element != null ? element.PrefixIndex : -1;
		});
	}

	public static PrefixSet[] GetElitePrefixSets(InventoryItem[] equippedBySlot)
	{
		return Combine(equippedBySlot, item => item.Info != null ? item.Info.ElitePrefixIndex : -1);
	}

	private static PrefixSet[] Combine(InventoryItem[] equippedBySlot, Func<InventoryItem, int> prefixOf)
	{
		var parts = new Dictionary<int, List<int>>();
		var order = new List<int>();
		for (int slot = 0; slot < equippedBySlot.Length; slot++)
		{
			InventoryItem item = equippedBySlot[slot];
			if (item == null)
				continue;
			int prefix = prefixOf(item);
			if (prefix < 0)
				continue;
			List<int> list;
			if (!parts.TryGetValue(prefix, out list))
			{
				list = new List<int>();
				parts.Add(prefix, list);
				order.Add(prefix);
			}
			list.Add(slot);
		}
		var sets = new PrefixSet[order.Count];
		for (int i = 0; i < order.Count; i++)
			sets[i] = new PrefixSet(order[i], parts[order[i]].ToArray());
		return sets;
	}
}

using System;
using System.Collections.Generic;
using Assets.Script.Engine;

/// <summary>
/// The most sockets an item of a grade can have: the largest SocketCount among the item table's
/// items of that grade (gear, or pets alone for the pet count).
/// </summary>
public static class ItemMaxSocketHelper
{
	private static readonly Dictionary<GradeType, int> s_gear = new Dictionary<GradeType, int>();
	private static readonly Dictionary<GradeType, int> s_pet = new Dictionary<GradeType, int>();

	public static int GetMaxSocketCount(GradeType grade)
	{
		int count;
		if (!s_gear.TryGetValue(grade, out count))
		{
			foreach (ItemType type in Enum.GetValues(typeof(ItemType)))
			{
				if (type != ItemType.All && type != ItemType.Pet)
					count = Math.Max(count, MaxOf(type, grade));
			}
			s_gear[grade] = count;
		}
		return count;
	}

	public static int GetMaxPetSocketCount(GradeType grade)
	{
		int count;
		if (!s_pet.TryGetValue(grade, out count))
		{
			count = MaxOf(ItemType.Pet, grade);
			s_pet[grade] = count;
		}
		return count;
	}

	private static int MaxOf(ItemType type, GradeType grade)
	{
		int count = 0;
		List<ItemInfo> items = ItemTable.GetItemList(type, grade);
		if (items != null)
		{
			foreach (ItemInfo info in items)
				count = Math.Max(count, info.SocketCount);
		}
		return count;
	}
}

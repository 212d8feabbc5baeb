using System.Collections.Generic;
using System.IO;

/// <summary>Groups of things that can be made together, by group id (see ItemProducedGroupTableInfo).</summary>
public static class ItemProducedGroupTable
{
	private static readonly Dictionary<int, ItemProducedGroupTableInfo> s_infos = new Dictionary<int, ItemProducedGroupTableInfo>();

	public static void Load(Stream stream)
	{
		TableUtil.Load(stream, "ItemProducedGroupTable", s_infos, row => new ItemProducedGroupTableInfo(row), info => info.GroupID);
	}

	public static ItemProducedGroupTableInfo GetByGroupID(int groupID)
	{
		return TableUtil.Find(s_infos, groupID);
	}
}

using System.Collections.Generic;
using System.IO;

/// <summary>The groups of random options an item may roll, by group id (see DynamicOptionGroupElement).</summary>
public static class DynamicOptionGroupTable
{
	private static readonly Dictionary<int, DynamicOptionGroupElement> s_elements = new Dictionary<int, DynamicOptionGroupElement>();

	public static void Load(Stream stream)
	{
		TableUtil.Load(stream, "DynamicOptionGroupTable", s_elements, row => new DynamicOptionGroupElement(row), element => element.GroupID);
	}

	public static DynamicOptionGroupElement GetElement(int groupID)
	{
		return TableUtil.Find(s_elements, groupID);
	}
}

/*
 * Keeps package infos keyed by ID in one static dictionary: Load fills it from a table stream
 * through TableUtil, and Get looks an id up through TableUtil.Find.
 */
using System.Collections.Generic;
using System.IO;

/// <summary>The packages (bundles of rewards) by id (see PackageItemInfo).</summary>
public static class PackageItemTable
{
	private static readonly Dictionary<int, PackageItemInfo> s_infos = new Dictionary<int, PackageItemInfo>();

	public static void Load(Stream stream)
	{
		TableUtil.Load(stream, "PackageItemTable", s_infos, row => new PackageItemInfo(row), info => info.ID);
	}

	public static PackageItemInfo Get(int id)
	{
		return TableUtil.Find(s_infos, id);
	}
}

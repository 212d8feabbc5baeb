using System.Collections.Generic;
using System.IO;

/// <summary>Packages that grow with the player's level, by id (see LevelPackageItemInfo).</summary>
public static class LevelPackageItemTable
{
	private static readonly Dictionary<int, LevelPackageItemInfo> s_infos = new Dictionary<int, LevelPackageItemInfo>();

	public static void Load(Stream stream)
	{
		TableUtil.Load(stream, "LevelPackageItemTable", s_infos, row => new LevelPackageItemInfo(row), info => info.ID);
	}

	public static LevelPackageItemInfo Get(int id)
	{
		return TableUtil.Find(s_infos, id);
	}
}

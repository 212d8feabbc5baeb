using System.Collections.Generic;
using System.IO;

/// <summary>What the shop shows of each package (see PackageCommonInfo), by package id.</summary>
public static class PackageCommonTable
{
	private static readonly Dictionary<int, PackageCommonInfo> s_infos = new Dictionary<int, PackageCommonInfo>();

	public static void Load(Stream stream)
	{
		TableUtil.Load(stream, "PackageCommonTable", s_infos, row => new PackageCommonInfo(row), info => info.ID);
	}

	public static PackageCommonInfo GetInfo(int id)
	{
		return TableUtil.Find(s_infos, id);
	}
}

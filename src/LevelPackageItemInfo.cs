using System.Collections.Generic;

/// <summary>
/// A row of LevelPackageItemTable: a package that gives another package by the player's level
/// (columns ID, BagCount, Levels and PackageItemIDs, both split by '|' and in step: from
/// Levels[i] on, PackageItemIDs[i]).
/// </summary>
public class LevelPackageItemInfo
{
	public int ID;
	public int BagCount;
	public int[] Levels;
	public int[] PackageItemIDs;

	public LevelPackageItemInfo(CSVRow row)
	{
		ID = row.GetInt("ID");
		BagCount = row.SafeGetInt("BagCount");
		Levels = ItemInfo.ParseIDs(row.SafeGetString("Levels"));
		PackageItemIDs = ItemInfo.ParseIDs(row.SafeGetString("PackageItemIDs"));
	}

	/// <summary>The package of the highest step the level reaches; -1 below the first.</summary>
	public int GetCurrentPackageItemID(int level)
	{
		int current = -1;
		for (int i = 0; i < Levels.Length && i < PackageItemIDs.Length; ++i)
		{
			if (level >= Levels[i])
			{
				current = PackageItemIDs[i];
			}
		}
		return current;
	}
}

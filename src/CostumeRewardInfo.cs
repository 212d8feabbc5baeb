/*
 * Holds one costume shop entry's rewards: package ranges grouped under an integer key, plus stack
 * items that are looked up in PackageItemTable when the object is built. The counting and listing
 * methods both walk PackageInfos, so they always agree on which entries exist.
 */
using System.Collections.Generic;
using Assets.Script.Engine;

public class CostumeRewardInfo
{
	public int ShopID;

	public PackageItemInfo[] StackItemPackageInfo;

	public bool IsAllReceive;

	public string PrevShowImageURL;

	public string ThumbImageURL;

	/// <summary>
	/// The constructor replaces this initial dictionary with the caller's dictionary, so both refer
	/// to the same object.
	/// </summary>
	public Dictionary<int, List<CostumePackageInfo>> PackageInfos = new Dictionary<int, List<CostumePackageInfo>>();

	public CostumeRewardInfo(int shopID, Dictionary<int, List<CostumePackageInfo>> packageInfos, int[] stackItemPackageIDs, bool isAllReceive, string prevShowImageURL, string thumURL)
	{
		ShopID = shopID;
		PrevShowImageURL = prevShowImageURL;
		ThumbImageURL = thumURL;
		PackageInfos = packageInfos;
		StackItemPackageInfo = MakePackageItem(stackItemPackageIDs);
		IsAllReceive = isAllReceive;
	}

	/// <summary>
	/// Ids below 1 are skipped, and so are ids the table returns null for. For example, [0, 5, 9]
	/// with 9 unknown yields one item.
	/// </summary>
	private PackageItemInfo[] MakePackageItem(int[] value)
	{
		List<PackageItemInfo> list = new List<PackageItemInfo>();
		for (int i = 0; i < value.Length; i++)
		{
			if (1 <= value[i])
			{
				PackageItemInfo packageItemInfo = PackageItemTable.Get(value[i]);
				if (packageItemInfo != null)
				{
					list.Add(packageItemInfo);
				}
			}
		}
		return list.ToArray();
	}

	/// <summary>
	/// Sums the entries across all groups. For example, two groups holding 3 and 2 entries give 5.
	/// </summary>
	public int GetMaxPackageCount()
	{
		int num = 0;
		Dictionary<int, List<CostumePackageInfo>>.Enumerator enumerator = PackageInfos.GetEnumerator();
		while (enumerator.MoveNext())
		{
			num += enumerator.Current.Value.Count;
		}
		return num;
	}

	/// <summary>
	/// Flattens every group into one array in dictionary enumeration order. Its length equals
	/// GetMaxPackageCount.
	/// </summary>
	public CostumePackageInfo[] GetItemList()
	{
		List<CostumePackageInfo> list = new List<CostumePackageInfo>();
		Dictionary<int, List<CostumePackageInfo>>.Enumerator enumerator = PackageInfos.GetEnumerator();
		while (enumerator.MoveNext())
		{
			int num = 0;
			while (num < enumerator.Current.Value.Count)
			{
				list.Add(enumerator.Current.Value[num]);
				num++;
			}
		}
		return list.ToArray();
	}
}

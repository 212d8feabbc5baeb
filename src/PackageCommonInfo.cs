using System.Collections.Generic;

/// <summary>
/// A row of PackageCommonTable: a package's icon and rewards (columns ID, IconURL and up to
/// MaxRewards pairs RewardType{n} (a ProductType), RewardValue{n}).
/// </summary>
public class PackageCommonInfo
{
	public const int MaxRewards = 6;

	public struct Reward
	{
		public ProductType RewardType;
		public int RewardValue;
	}

	public int ID;
	public string IconURL;
	public Reward[] Rewards;

	public PackageCommonInfo(CSVRow row)
	{
		ID = row.GetInt("ID");
		IconURL = row.SafeGetString("IconURL");
		List<Reward> rewards = new List<Reward>();
		for (int i = 1; i <= MaxRewards; ++i)
		{
			bool hasReward;
			ProductType type = row.SafeGetEnum("RewardType" + i, ProductType.Gold, out hasReward);
			if (hasReward)
			{
				rewards.Add(new Reward { RewardType = type, RewardValue = row.SafeGetInt("RewardValue" + i) });
			}
		}
		Rewards = rewards.ToArray();
	}
}

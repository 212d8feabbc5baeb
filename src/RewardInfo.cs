/// <summary>
/// One reward of a currency, ticket or count (gold 300, mail box 2, ...) as the reward notices
/// and dialogs show it.
/// </summary>
public class RewardInfo
{
	public RewardType RewardType;
	public long RewardValue;

	public RewardInfo(RewardType rewardType, long rewardValue)
	{
		RewardType = rewardType;
		RewardValue = rewardValue;
	}
}

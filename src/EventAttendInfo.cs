/// <summary>One day's reward of an attendance event: what kind and how much (or which).</summary>
public class EventAttendInfo
{
	public ProductType ProductType;
	public int RewardValue;

	public EventAttendInfo(ProductType productType, int rewardValue)
	{
		ProductType = productType;
		RewardValue = rewardValue;
	}
}

/*
 * Reward kinds for guild contribution, Ticket first at 0.
 */
namespace Assets.Script.Engine
{
	public enum GuildContributionRewardType
	{
		Ticket,
		Gold,
		Gem,
		PackageItem,
		LevelPackageItem
	}
}

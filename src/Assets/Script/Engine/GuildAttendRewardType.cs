/*
 * Reward kinds for guild attendance, None first at 0.
 */
namespace Assets.Script.Engine
{
	public enum GuildAttendRewardType
	{
		None,
		Ticket,
		Gold,
		Gem,
		PackageItem
	}
}

namespace Garneto
{
	/// <summary>
	/// A reward dropped in battle (gold, tickets...), as the loot window shows it.
	/// </summary>
	public class RewardInfo
	{
		public string IconURL;
		public string Name;
	}
}

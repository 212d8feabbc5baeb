/// <summary>
/// Explains the guild's rewards.
/// </summary>
public class GuildRewardsInfoDialog : CloseOnClickDialog
{
}

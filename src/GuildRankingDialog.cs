/// <summary>
/// The guild contribution rankings, alone or as a tab of the guild window.
/// </summary>
public class GuildRankingDialog : GuildWindowDialog
{
}

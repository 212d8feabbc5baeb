using ServerLibrary.Packets.Guild;

/// <summary>
/// A member's guild contribution (this week, last week, all time) and its rewards.
/// </summary>
public class GuildContributeRewardDialog : CloseOnClickDialog
{
	public UILabel m_nameLabel;
	public UILabel m_weekLabel;
	public UILabel m_lastWeekLabel;
	public UILabel m_totalLabel;

	public void SetData(GuildMemberInfo info)
	{
		m_nameLabel.text = info.CreatureName;
		m_weekLabel.text = info.WeekContributiveness.ToString();
		m_lastWeekLabel.text = info.LastWeekContribution.ToString();
		m_totalLabel.text = info.TotalContributiveness.ToString();
	}
}

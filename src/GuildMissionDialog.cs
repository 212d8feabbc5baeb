using System;

/// <summary>
/// The guild missions window, alone or as a tab of the guild window (which then asks it to refresh
/// its tab marks through m_invalidateGuildTabbuttons).
/// </summary>
public class GuildMissionDialog : GuildWindowDialog
{
	public Action m_invalidateGuildTabbuttons;

	public override void OpenDialog()
	{
		base.OpenDialog();
		if (m_invalidateGuildTabbuttons != null)
		{
			m_invalidateGuildTabbuttons();
		}
	}
}

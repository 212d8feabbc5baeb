using System;
using Assets.Script.Engine;
using ServerLibrary.Packets;

/// <summary>
/// The guild missions window, alone or as a tab of the guild window (which then asks it to refresh
/// its tab marks through m_invalidateGuildTabbuttons): the time-limited missions of the guild
/// kinds as the missions' states stand, asked afresh when it opens; a mission done gives its
/// reward from its row.
/// </summary>
public class GuildMissionDialog : GuildWindowDialog
{
	public Action m_invalidateGuildTabbuttons;
	public UIGrid m_missionGrid;
	public MissionListRenderer m_missionRenderer;

	public override void OpenDialog()
	{
		base.OpenDialog();
		VillageHUDScene hud = Engine.Instance.UIContainer.HudScene as VillageHUDScene;
		if (hud != null)
		{
			hud.RequestMissionUpdateAndInvalidate();
		}
		ShowMissions();
		if (m_invalidateGuildTabbuttons != null)
		{
			m_invalidateGuildTabbuttons();
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		Engine.Instance.MissionManager.OnMissionsUpdated += ShowMissions;
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		Engine.Instance.MissionManager.OnMissionsUpdated -= ShowMissions;
	}

	void ShowMissions()
	{
		foreach (MissionListRenderer row in m_missionGrid.GetComponentsInChildren<MissionListRenderer>(true))
		{
			Destroy(row.gameObject);
		}
		foreach (MissionTimeLimitInfo info in Engine.Instance.MissionManager.GetMissionTimeLimitInfos())
		{
			if (info.TimeLimitType >= MissionTimeLimitType.GuildDiary)
			{
				NGUITools.AddChild(m_missionGrid.gameObject, m_missionRenderer.gameObject).GetComponent<MissionListRenderer>().setData(info,
					id => Engine.Instance.ContentsLogicManager.Get<MissionRewardAction>().OnRequestToServer(MissionType.MISSION_TYPE_TIME_LIMIT, id), null);
			}
		}
		m_missionGrid.Reposition();
	}
}

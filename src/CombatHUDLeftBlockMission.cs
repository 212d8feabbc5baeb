using System.Collections;
using System.Collections.Generic;
using Assets.Script.Engine;
using Assets.Script;
using UnityEngine;

/// <summary>
/// The left block of the stages with map missions (protect, rescue...): the missions' goals and how
/// far each has come.
/// </summary>
public class CombatHUDLeftBlockMission : CombatHUDLeftBlockBase
{
	/// <summary>
	/// A mission of the map: its goal as text, refreshed from the mode that keeps it.
	/// </summary>
	public abstract class AbstractMapmission
	{
		public string goalText;

		public abstract void Refresh();
	}

	class ProtectMission : AbstractMapmission
	{
		readonly ProtectModeScript m_mode;

		public ProtectMission(ProtectModeScript mode)
		{
			m_mode = mode;
		}

		public override void Refresh()
		{
			goalText = (m_mode.IsFailed() ? "[FF0000]" : "[FFFFFF]") + m_mode.m_protectTargets.Length + "[-]";
		}
	}

	class RescueMission : AbstractMapmission
	{
		readonly RescueModeScript m_mode;

		public RescueMission(RescueModeScript mode)
		{
			m_mode = mode;
		}

		public override void Refresh()
		{
			goalText = m_mode.RescuedCount + "/" + m_mode.m_hostages.Length;
		}
	}

	public UILabel m_missionStatusLabel;

	/// <summary>
	/// The title of the mission list, shown with the stage's first notice.
	/// </summary>
	public string mapmissionTitle;

	public List<AbstractMapmission> mapmissions;

	/// <summary>
	/// Builds the missions of the modes the stage has, once they have started.
	/// </summary>
	public IEnumerator InitializeMapmissionsCo(BattleLogicScript.KillInfoDisplay killInfoDisplay, CombatTimer combatTimer, ProtectModeScript protectMode, RescueModeScript rescueMode)
	{
		yield return null;
		mapmissions = new List<AbstractMapmission>();
		if (protectMode != null)
		{
			mapmissions.Add(new ProtectMission(protectMode));
		}
		if (rescueMode != null)
		{
			mapmissions.Add(new RescueMission(rescueMode));
		}
		RefreshStatus();
	}

	void Update()
	{
		if (mapmissions != null && m_missionStatusLabel.gameObject.activeSelf)
		{
			RefreshStatus();
		}
	}

	void RefreshStatus()
	{
		List<string> lines = new List<string>();
		foreach (AbstractMapmission mission in mapmissions)
		{
			mission.Refresh();
			lines.Add(mission.goalText);
		}
		m_missionStatusLabel.text = string.Join("\n", lines.ToArray());
	}

	public void ShowMissionStatusLabel(bool show)
	{
		m_missionStatusLabel.gameObject.SetActive(show);
	}
}

using UnityEngine;

/// <summary>
/// The left block of exploration: the missions of the zone with their progress bar, and the
/// automatic move to the first mission.
/// </summary>
public class CombatHUDLeftBlockExploration : CombatHUDLeftBlockBase
{
	public UIProgressBar m_missionProgressBar;
	public GameObject m_groggyMark;
	public GameObject m_autoMoveMark;

	/// <summary>
	/// isGroggyBuffInArea shows the groggy mark beside the bar.
	/// </summary>
	public void SetActiveMissionProgressBar(bool isActive, bool isGroggyBuffInArea)
	{
		m_missionProgressBar.gameObject.SetActive(isActive);
		m_groggyMark.SetActive(isGroggyBuffInArea);
	}

	/// <summary>
	/// Starts the automatic move towards the first mission of the zone.
	/// </summary>
	public void MoveToFirstMission()
	{
		m_autoMoveMark.SetActive(true);
	}

	public void StopAutoMove(bool clearMark)
	{
		if (clearMark)
		{
			m_autoMoveMark.SetActive(false);
		}
	}
}

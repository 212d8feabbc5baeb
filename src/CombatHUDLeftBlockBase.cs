using UnityEngine;

/// <summary>
/// The block at the combat HUD's left: the stage's name and the timer; each kind of battle has its
/// own block built on this one.
/// </summary>
public class CombatHUDLeftBlockBase : MonoBehaviour
{
	public UILabel m_stageInfoLabel;
	public UILabel m_timerLabel;

	public void SetStageInfoLabel(string text)
	{
		m_stageInfoLabel.text = text;
	}

	/// <summary>
	/// Shows the time text; isAscending marks a time that counts up.
	/// </summary>
	public void SetTimer(bool isAscending, string value)
	{
		m_timerLabel.text = value;
	}
}

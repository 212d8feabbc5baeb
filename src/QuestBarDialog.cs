using UnityEngine;

/// <summary>
/// The quest bar of the result screen, with the quests' reward buttons.
/// </summary>
public class QuestBarDialog : MonoBehaviour
{
	public UIButton[] m_rewardButtons;

	public bool isEnableRewardButtons
	{
		set
		{
			foreach (UIButton button in m_rewardButtons)
			{
				button.isEnabled = value;
			}
		}
	}
}

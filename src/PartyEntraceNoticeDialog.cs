using System;
using Assets.Script.Engine;
using UnityEngine;

/// <summary>
/// An invitation into a party battle (raid or defence): who invites and where; accepting reports
/// the ticket kind and the blessings chosen, refusing reports the refusal.
/// </summary>
public class PartyEntraceNoticeDialog : DialogComponent
{
	public UILabel m_invitorLabel;
	public UILabel m_mapNameLabel;
	public StageBlessSelector m_stageBlessSelector;
	public UIButton m_confirmButton;
	public UIButton m_deniedButton;

	public Action<CombatTicketType, bool[]> OnConfirmCallback;
	public Action OnDeniedCallback;

	public void SetData(MapTable.MapInfo mapInfo, string invitorName)
	{
		m_invitorLabel.text = invitorName;
		m_mapNameLabel.text = mapInfo.DisplayName;
	}

	public void OnButtonClick(GameObject target)
	{
		if (target == m_confirmButton.gameObject)
		{
			if (OnConfirmCallback != null)
			{
				bool[] blessings = new bool[m_stageBlessSelector.buttons.Length];
				for (int i = 0; i < blessings.Length; i++)
				{
					blessings[i] = m_stageBlessSelector.IsSelected(i);
				}
				OnConfirmCallback(CombatTicketType.NormalTicket, blessings);
			}
		}
		else if (OnDeniedCallback != null)
		{
			OnDeniedCallback();
		}
		fadeOutEffect(0f);
	}
}

using System;
using Assets.Script.Engine;
using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// An invitation from another player (to a dungeon or to a place): join or refuse, and it refuses
/// by itself when its time runs out.
/// </summary>
public class InviteNoticeDialog : DialogComponent
{
	public UILabel m_nameLabel;
	public UILabel m_placeLabel;
	public UILabel m_timeLabel;
	public UIButton m_joinButton;
	public UIButton m_rejectButton;

	Action m_onJoin;
	Action m_onReject;
	float m_remainTime;

	/// <summary>
	/// An invitation to the dungeon of mapid; join gets the ticket kind to enter with.
	/// </summary>
	public void SetData(string playerName, MapID mapid, Action<CombatTicketType> join, Action reject, float time)
	{
		Show(playerName, MapTable.Get(mapid).DisplayName, () => join(CombatTicketType.NormalTicket), reject, time);
	}

	public void SetData(string playerName, string rootName, Action accept, Action reject, float time)
	{
		Show(playerName, rootName, accept, reject, time);
	}

	void Show(string playerName, string place, Action join, Action reject, float time)
	{
		m_nameLabel.text = playerName;
		m_placeLabel.text = place;
		m_onJoin = join;
		m_onReject = reject;
		m_remainTime = time;
	}

	void Update()
	{
		if (m_remainTime <= 0f)
		{
			return;
		}
		m_remainTime -= Engine.Instance.UnscaledDeltaTime;
		m_timeLabel.text = Mathf.CeilToInt(m_remainTime).ToString();
		if (m_remainTime <= 0f)
		{
			Answer(m_onReject);
		}
	}

	public void OnButtonClick(GameObject target)
	{
		Answer(target == m_joinButton.gameObject ? m_onJoin : m_onReject);
	}

	void Answer(Action answer)
	{
		m_remainTime = 0f;
		m_onJoin = null;
		m_onReject = null;
		if (answer != null)
		{
			answer();
		}
		fadeOutEffect(0f);
	}
}

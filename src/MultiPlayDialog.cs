using System;
using Assets.Script.Engine;
using UnityEngine;

/// <summary>
/// The room of a party battle: the four places (player and others, with their ready marks), the
/// time left, the room ID, the chat, and the ready and exit buttons. Chat lines typed are sent
/// (whispers as "/name text"); the buttons report ready and exit.
/// </summary>
public class MultiPlayDialog : DialogComponent
{
	public UILabel[] m_playerNameLabels;
	public GameObject[] m_waitingMarks;
	public UILabel m_timeLabel;
	public UILabel m_roomIDLabel;
	public UILabel m_startButtonLabel;
	public UIButton m_startButton;
	public UIButton m_exitButton;
	public UIButton m_guildButton;
	public UIInput m_chatInput;
	public UITextList m_chatList;
	public GameObject m_matchingWaitingObject;
	public GameObject m_matchingFailObject;
	public GameObject m_countDownObject;

	public Action<string> OnSendChat;
	public Action<string, string> OnWhisperSend;
	public Action OnReady;
	public Action OnExit;

	/// <summary>
	/// Fills the places; the waiting flags mark the places that are not ready yet.
	/// </summary>
	public void setData(CreatureScript pcInfo, CreatureScript[] otherPlayer, bool waiting0, bool waiting1, bool waiting2, bool waiting3, string time, string startButtonStr, bool startButtonEnabled)
	{
		bool[] waiting = { waiting0, waiting1, waiting2, waiting3 };
		for (int i = 0; i < m_playerNameLabels.Length; i++)
		{
			CreatureScript player = i == 0 ? pcInfo : (otherPlayer != null && i - 1 < otherPlayer.Length ? otherPlayer[i - 1] : null);
			m_playerNameLabels[i].text = player != null ? player.Name : string.Empty;
			m_waitingMarks[i].SetActive(player != null && i < waiting.Length && waiting[i]);
		}
		m_timeLabel.text = time;
		m_startButtonLabel.text = startButtonStr;
		m_startButton.isEnabled = startButtonEnabled;
	}

	public void SetRoomID(string roomID)
	{
		m_roomIDLabel.text = roomID;
	}

	public void appendChatList(string sender, string msg)
	{
		m_chatList.Add(sender + " : " + msg);
	}

	/// <summary>
	/// Locks every button (the battle is starting).
	/// </summary>
	public void AllButtonLock()
	{
		m_startButton.isEnabled = false;
		m_exitButton.isEnabled = false;
		m_guildButton.isEnabled = false;
	}

	public void CountDownStart()
	{
		AllButtonLock();
		m_countDownObject.SetActive(true);
	}

	/// <summary>
	/// The room is open to others; the player can start.
	/// </summary>
	public void NowReady()
	{
		m_startButton.isEnabled = true;
		m_exitButton.isEnabled = true;
	}

	public void GuildBattleNowReady()
	{
		NowReady();
		m_guildButton.isEnabled = true;
	}

	public void GuildButtonLock()
	{
		m_guildButton.isEnabled = false;
	}

	public void MultiBattleMatchingFail()
	{
		m_matchingWaitingObject.SetActive(false);
		m_matchingFailObject.SetActive(true);
		m_exitButton.isEnabled = true;
	}

	public void MatchingWaitingDialogEnd()
	{
		m_matchingWaitingObject.SetActive(false);
	}

	public void OnMultiBattleMatchingEnd()
	{
		MatchingWaitingDialogEnd();
		m_matchingFailObject.SetActive(false);
	}

	/// <summary>
	/// NGUI submit of the chat field.
	/// </summary>
	public void OnChatSubmit()
	{
		string text = m_chatInput.value;
		m_chatInput.value = string.Empty;
		if (string.IsNullOrEmpty(text))
		{
			return;
		}
		if (text.StartsWith("/") && text.IndexOf(' ') > 1)
		{
			int space = text.IndexOf(' ');
			if (OnWhisperSend != null)
			{
				OnWhisperSend(text.Substring(1, space - 1), text.Substring(space + 1));
			}
		}
		else if (OnSendChat != null)
		{
			OnSendChat(text);
		}
	}

	public void OnButtonClick(GameObject target)
	{
		if (target == m_startButton.gameObject)
		{
			if (OnReady != null)
			{
				OnReady();
			}
		}
		else if (target == m_exitButton.gameObject)
		{
			if (OnExit != null)
			{
				OnExit();
			}
		}
	}
}

using System;
using Assets.Script.Engine;
using UnityEngine;

/// <summary>
/// Shown while stages are played again and again by themselves: how many runs were played, and a
/// stop button that asks first. ShowDialog runs when the stop question opens, OnDispose when it
/// closes without stopping, AbortAutoPlay when the player stops.
/// </summary>
public class AutoPlayProgressDialog : DialogComponent
{
	public UILabel m_progressCountLabel;
	public GameObject m_playingPanel;
	public GameObject m_endDialog;
	public UIButton m_stopButton;
	public UIButton m_endConfirmButton;
	public UIButton m_endCancelButton;

	public Action ShowDialog;
	public Action AbortAutoPlay;

	/// <summary>
	/// Runs played since the repeat began.
	/// </summary>
	static int s_progressCount;

	/// <summary>
	/// True while the stop question is open.
	/// </summary>
	public bool ShowEndDialog { get; private set; }

	/// <summary>
	/// Counts one more run and shows the count.
	/// </summary>
	public void SetProgressCount()
	{
		s_progressCount++;
		m_progressCountLabel.text = s_progressCount.ToString();
	}

	/// <summary>
	/// Shows the playing panel while stages play (fadeIn), hides it between them.
	/// </summary>
	public void StateCheck(bool fadeIn)
	{
		m_playingPanel.SetActive(fadeIn);
	}

	public void DestoryDialog()
	{
		s_progressCount = 0;
		fadeOutEffect(0f);
	}

	public void OnButtonClick(GameObject target)
	{
		if (target == m_stopButton.gameObject)
		{
			ShowEndDialog = true;
			m_endDialog.SetActive(true);
			if (ShowDialog != null)
			{
				ShowDialog();
			}
		}
		else if (target == m_endCancelButton.gameObject)
		{
			ShowEndDialog = false;
			m_endDialog.SetActive(false);
			if (OnDispose != null)
			{
				OnDispose();
			}
		}
		else if (target == m_endConfirmButton.gameObject)
		{
			ShowEndDialog = false;
			Engine.Instance.AutoGameMode = AutoGameMode.None;
			Engine.Instance.AutoGameModeLock = false;
			if (AbortAutoPlay != null)
			{
				AbortAutoPlay();
			}
			DestoryDialog();
		}
	}
}

using System;
using UnityEngine;

/// <summary>
/// The progress of a part download: a bar and texts read every frame from the download, and an
/// abort button.
/// </summary>
public class DivisionDownloadNoticeDialog : DialogComponent
{
	public UIProgressBar m_progressBar;
	public UILabel m_progressLabel;
	public UILabel m_descLabel;
	public UIButton m_abortButton;

	Action m_onQueryAbort;
	Func<float> m_getProgress;
	Func<string> m_getProgressDesc;
	Func<string> m_getDesc;

	public void SetData(Action onQueryAbort, Func<float> onGetProgressBar, Func<string> onGetProgressBarDesc, Func<string> onGetDesc)
	{
		m_onQueryAbort = onQueryAbort;
		m_getProgress = onGetProgressBar;
		m_getProgressDesc = onGetProgressBarDesc;
		m_getDesc = onGetDesc;
		Update();
	}

	void Update()
	{
		if (m_getProgress == null)
		{
			return;
		}
		m_progressBar.value = m_getProgress();
		m_progressLabel.text = m_getProgressDesc();
		m_descLabel.text = m_getDesc();
	}

	public void OnButtonClick(GameObject target)
	{
		if (target == m_abortButton.gameObject && m_onQueryAbort != null)
		{
			m_onQueryAbort();
		}
	}

	public void Close()
	{
		m_getProgress = null;
		fadeOutEffect(0f);
	}
}

/*
 * Shows queued notice messages in a fading window that destroys itself after the last one. setData
 * adds a Schedule to a FIFO queue and, on the first call, runs ProcessSchedule, which dequeues one
 * entry, fills the label and sprite, and fades the window in. How an entry ends depends on its
 * CloseType: Timer makes the tween's finish call fadeOut, Button clicks go through closeEvent to
 * fadeOut, and none only raises onTweenAlphaFinished. fadeOut shows the next queued entry if there
 * is one; otherwise it fades to zero, and selfDestroy raises DestroyComplete before destroying the
 * object.
 */
using UnityEngine;

using System;
using System.Collections.Generic;


public class NoticeWindow : MonoBehaviour
{
	public GameObject backgroundSprite;

	public UISprite m_growSprite;

	public UILabel m_dataLabel;

	public GameObject _RefreshUILabel;

	public ButtonRenderer skipButton;

	public UISprite _imageSprite;

	TweenAlpha m_fadeOutTarget;

	public Action onTweenAlphaFinished;
	public Action DestroyComplete;
	
	/// <summary>
	/// Auto has the same value as Timer, so every check against Timer also matches Auto.
	/// </summary>
	public enum CloseType
	{
		Timer,
		Button,
		none,
		Auto = Timer,
	}

	struct Schedule
	{
		public string message;
		public string imageUrl;
		
		public float delayTime;
		public float durationTime;
		public bool isPositive;
		public CloseType closeType;

	}

	TweenAlpha m_noticeWindowAlpha;

	ButtonRenderer m_skipButton;

	Queue<Schedule> m_queueSchedule = new Queue<Schedule>();

	/// <summary>
	/// Set once processing has started, so later setData calls only enqueue; only a refreshData
	/// call clears it again.
	/// </summary>
	bool m_bProcessOnce;

	float m_fadeinTime;
	float m_fadeoutTime;

    /// <summary>
    /// Fade times are kept per window, not per entry, so the last call's fadeIntime and fadeoutTime
    /// apply to every queued notice. With refreshData true, pending entries are dropped and the new
    /// one is shown at once.
    /// </summary>
    public void setData(bool refreshData, string _noticeStr, string _imageUrl, CloseType closeType, float time, bool isPositive = false, float durationTime = 1f, float fadeIntime = 0.2f, float fadeoutTime = 0.5f)
    {
		if (refreshData)
		{
			m_queueSchedule.Clear();
			m_bProcessOnce = false;
		}
		
        Schedule schedule = new Schedule();
		schedule.message = _noticeStr;
		schedule.imageUrl = _imageUrl;

		schedule.delayTime = time;
		schedule.durationTime = durationTime;
		schedule.isPositive = isPositive;
		schedule.closeType = closeType;

		m_queueSchedule.Enqueue(schedule);

		m_fadeinTime = fadeIntime;
		m_fadeoutTime = fadeoutTime;

		if (!m_bProcessOnce)
		{
			m_bProcessOnce = true;
			ProcessSchedule();
		}
    }

	void ProcessSchedule()
	{
		Schedule schedule = m_queueSchedule.Dequeue();

		if (_imageSprite != null)
		{
			_imageSprite.spriteName = schedule.imageUrl;
		}

		if (m_dataLabel != null)
		{
			m_dataLabel.text = schedule.message;
		}

		// The duration set below replaces the m_fadeinTime given to Begin, so the fade-in starts
		// after delayTime and runs for durationTime seconds; eventReceiver is the object on which
		// NGUI calls the callWhenFinished method by name.
		m_noticeWindowAlpha = TweenAlpha.Begin(this.gameObject, m_fadeinTime, 1);
		m_noticeWindowAlpha.method = UITweener.Method.EaseInOut;
		m_noticeWindowAlpha.delay = schedule.delayTime;
		m_noticeWindowAlpha.duration = schedule.durationTime;
		m_noticeWindowAlpha.eventReceiver = this.gameObject;

		CreateSkipButton(schedule.closeType);

		if (CloseByTimer(schedule.closeType))
		{
			m_noticeWindowAlpha.callWhenFinished = "fadeOut";
		}

		if (schedule.closeType == CloseType.none)
		{
			m_noticeWindowAlpha.callWhenFinished = "onTweenFinished";
		}

		if (m_growSprite != null)
		{
			if (schedule.isPositive)
			{
				m_growSprite.color = NGUIMath.HexToColor(0x146FB0FF);
			}
			else
			{
				m_growSprite.color = NGUIMath.HexToColor(0x4A0000FF);
			}
		}
	}

	public void PlaySound(string soundID)
	{
		if (soundID != string.Empty)
		{
			AudioController.Play(soundID, Options.SfxVolume);
		}
	}

	void CreateSkipButton(CloseType closeType)
	{
		if (skipButton == null) return;

		// For a non-Button close type an existing skip button is left in place; in the other cases
		// any old one is disposed and a new copy of the prefab is parented under the background.
		if (!CloseBySkipButton(closeType) && m_skipButton != null) return;

		if (m_skipButton != null)
			m_skipButton.Dispose();

		m_skipButton = GameObject.Instantiate(skipButton) as ButtonRenderer;

		m_skipButton.transform.parent = backgroundSprite.transform;
		m_skipButton.transform.localScale = Vector3.one;
		m_skipButton.transform.localPosition = new Vector3(0, 0, 0);

		string strSkip = UIStringDatas.GetStringData(UIStringDatas.StringData.SkipStr);
		m_skipButton.setData(new ButtonRendererData(0, strSkip), skipAction);
		m_skipButton._buttonClickAction += closeEvent;
	}

	void skipAction(int index)
	{
	}

	/// <summary>
	/// The field is cleared before fadeOut so the next schedule's CreateSkipButton does not dispose
	/// the same button again.
	/// </summary>
	void closeEvent(int index)
	{
		m_skipButton.Dispose();
		m_skipButton = null;
		fadeOut();
	}

	static bool CloseByTimer(CloseType closeType)
	{
		return closeType == CloseType.Timer;
	}

	static bool CloseBySkipButton(CloseType closeType)
	{
		return closeType == CloseType.Button;
	}

    public void fadeOut()
    {
		if (m_queueSchedule.Count > 0)
		{
			ProcessSchedule();
		}
		else
		{
			m_fadeOutTarget = TweenAlpha.Begin(this.gameObject, m_fadeoutTime, 0);
			m_fadeOutTarget.method = UITweener.Method.EaseInOut;
			m_fadeOutTarget.eventReceiver = this.gameObject;
			m_fadeOutTarget.callWhenFinished = "selfDestroy";
		}
    }

    public void selfDestroy()
    {
		if (DestroyComplete != null)
			DestroyComplete();

        Destroy(this.gameObject);
    }

	void onTweenFinished()
	{
		if (onTweenAlphaFinished != null)
			onTweenAlphaFinished();
	}
}

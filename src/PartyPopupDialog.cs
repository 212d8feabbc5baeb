/*
 * Queues popups and shows them one at a time. SetData enqueues a popup and shows it at once only
 * when nothing is on screen. Each answer, given by a button or by the timer in Update, runs its
 * callback and then moves to the next popup. The dialog hides when the queue empties. m_current is
 * the popup on screen and m_remainTime is its countdown.
 */
using System;
using System.Collections.Generic;
using Assets.Script.Engine;
using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// The party's questions and notices, shown one at a time from a queue: a title, a message, the
/// confirm and refuse buttons (or one button), and optionally a bar that refuses when its time runs
/// out. ProcessedQueue is true once every queued popup was answered.
/// </summary>
public class PartyPopupDialog : DialogComponent
{
	public UILabel m_titleLabel;
	public UILabel m_messageLabel;
	public UILabel m_confirmLabel;
	public UILabel m_refuseLabel;
	public UIButton m_confirmButton;
	public UIButton m_refuseButton;
	public UIProgressBar m_timeBar;

	class Popup
	{
		public string title;
		public string message;
		public string confirm;
		public string refuse;
		public Action onConfirm;
		public Action onRefuse;
		public bool isOneButton;
		public bool showProgressBar;
		public float delayTime;
	}

	readonly Queue<Popup> m_queue = new Queue<Popup>();
	Popup m_current;
	float m_remainTime;

	public bool ProcessedQueue
	{
		get { return m_current == null && m_queue.Count == 0; }
	}

	public void SetData(string title, string message, string confirm, string refuse, PartyOption partyOption, Action confirmCallBack, Action refuseCallBack, bool isOneButton, bool showProgressBar, float delayTime)
	{
		Popup popup = new Popup();
		popup.title = title;
		popup.message = message;
		popup.confirm = confirm;
		popup.refuse = refuse;
		popup.onConfirm = confirmCallBack;
		popup.onRefuse = refuseCallBack;
		popup.isOneButton = isOneButton;
		popup.showProgressBar = showProgressBar;
		popup.delayTime = delayTime;
		m_queue.Enqueue(popup);
		// While a popup is on screen, new ones wait in the queue.
		if (m_current == null)
		{
			ShowNext();
		}
	}

	void ShowNext()
	{
		if (m_queue.Count == 0)
		{
			m_current = null;
			gameObject.SetActive(false);
			return;
		}
		m_current = m_queue.Dequeue();
		gameObject.SetActive(true);
		m_titleLabel.text = m_current.title;
		m_messageLabel.text = m_current.message;
		m_confirmLabel.text = m_current.confirm;
		m_refuseLabel.text = m_current.refuse;
		// With one button the refuse button is hidden, leaving confirm as the only answer a click
		// can give.
		m_refuseButton.gameObject.SetActive(!m_current.isOneButton);
		m_timeBar.gameObject.SetActive(m_current.showProgressBar);
		m_remainTime = m_current.delayTime;
	}

	void Update()
	{
		if (m_current == null || !m_current.showProgressBar)
		{
			return;
		}
		m_remainTime -= Engine.Instance.UnscaledDeltaTime;
		// The bar shows the remaining fraction: with delayTime 10 and 4 seconds passed, 6 / 10
		// gives 0.6. A zero delay shows an empty bar and refuses on the first frame.
		m_timeBar.value = m_current.delayTime > 0f ? Mathf.Clamp01(m_remainTime / m_current.delayTime) : 0f;
		if (m_remainTime <= 0f)
		{
			Answer(m_current.onRefuse);
		}
	}

	public void OnButtonClick(GameObject target)
	{
		if (m_current == null)
		{
			return;
		}
		// Any target other than the confirm button counts as a refusal.
		Answer(target == m_confirmButton.gameObject ? m_current.onConfirm : m_current.onRefuse);
	}

	void Answer(Action answer)
	{
		if (answer != null)
		{
			// The callback runs before ShowNext, so a popup queued from inside it waits behind
			// m_current and is shown in turn.
			answer();
		}
		ShowNext();
	}
}

using System;
using UnityEngine;

/// <summary>
/// The frame over an event web page: a link area along the bottom, a close button and a "do not
/// show again" toggle. Closing it (or the back key) destroys it and reports the toggle.
/// </summary>
public class EventPopUp : DialogComponent
{
	public UIWidget m_clickArea;
	public UIButton m_closeButton;
	public UIToggle m_dontShowToggle;

	Action m_onClickLink;
	Action<bool> m_onClose;

	/// <summary>
	/// Hides the "do not show again" toggle.
	/// </summary>
	public void DontShowToggle()
	{
		m_dontShowToggle.gameObject.SetActive(false);
	}

	/// <summary>
	/// webViewEvent runs on a click in the link area (none without it); clickAreaPos is the height
	/// of the bar at the bottom that holds the buttons; closeButtonEvent gets the toggle on close.
	/// </summary>
	public void SetData(Action webViewEvent, int clickAreaPos, Action<bool> closeButtonEvent)
	{
		m_onClickLink = webViewEvent;
		m_onClose = closeButtonEvent;
		m_clickArea.gameObject.SetActive(webViewEvent != null);
		m_clickArea.height = clickAreaPos;
	}

	public void OnButtonClick(GameObject target)
	{
		if (target == m_closeButton.gameObject)
		{
			Close();
		}
		else if (target == m_clickArea.gameObject && m_onClickLink != null)
		{
			m_onClickLink();
		}
	}

	public override void DisposeDialog()
	{
		Close();
	}

	void Close()
	{
		bool dontShow = m_dontShowToggle.gameObject.activeSelf && m_dontShowToggle.value;
		Action<bool> onClose = m_onClose;
		m_onClose = null;
		Destroy(gameObject);
		if (onClose != null)
		{
			onClose(dontShow);
		}
	}

	/// <summary>
	/// Destroying the component alone takes the whole pop-up away too.
	/// </summary>
	void OnDestroy()
	{
		if (gameObject != null)
		{
			Destroy(gameObject);
		}
	}
}

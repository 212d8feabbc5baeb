using System;
using UnityEngine;

/// <summary>
/// The frame over a notice web page: its title, a link button and a close button.
/// </summary>
public class EventNoticeDialog : DialogComponent
{
	public UILabel m_titleLabel;
	public UIButton m_linkButton;
	public UIButton m_closeButton;

	Action m_onClickLink;
	Action m_onClose;

	/// <summary>
	/// The link button shows only with a webViewEvent.
	/// </summary>
	public void SetData(string title, Action webViewEvent, Action closeButtonEvent)
	{
		m_titleLabel.text = title;
		m_onClickLink = webViewEvent;
		m_onClose = closeButtonEvent;
		m_linkButton.gameObject.SetActive(webViewEvent != null);
	}

	public void OnButtonClick(GameObject target)
	{
		if (target == m_closeButton.gameObject)
		{
			Close();
		}
		else if (target == m_linkButton.gameObject && m_onClickLink != null)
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
		Action onClose = m_onClose;
		m_onClose = null;
		Destroy(gameObject);
		if (onClose != null)
		{
			onClose();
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

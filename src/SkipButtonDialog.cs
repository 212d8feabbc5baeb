using System;
using UnityEngine;

/// <summary>
/// A "skip" button that shows after a delay; a click runs the skip action.
/// </summary>
public class SkipButtonDialog : DialogComponent
{
	public UIButton m_skipButton;

	Action m_onClick;

	public void SetData(Action onClick, float delay)
	{
		m_onClick = onClick;
		m_skipButton.gameObject.SetActive(false);
		Invoke("ShowButton", delay);
	}

	/// <summary>
	/// Removes the button at once, without the fade out.
	/// </summary>
	public void Destroy()
	{
		Destroy(gameObject);
	}

	void ShowButton()
	{
		m_skipButton.gameObject.SetActive(true);
	}

	public void OnButtonClick(GameObject target)
	{
		if (m_onClick != null)
		{
			m_onClick();
			m_onClick = null;
		}
		fadeOutEffect(0f);
	}
}

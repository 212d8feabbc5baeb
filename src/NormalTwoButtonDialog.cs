/*
 * Shows a title, a message and two labelled buttons. Each button runs its own action, and any
 * other click runs the cancel action. The dialog fades out after every click.
 */
using System;
using UnityEngine;

/// <summary>
/// A prompt with two choices and a close button, each running its own action.
/// </summary>
public class NormalTwoButtonDialog : DialogComponent
{
	public UILabel m_titleLabel;
	public UILabel m_infoLabel;
	public UILabel m_button1Label;
	public UILabel m_button2Label;
	public UIButton m_button1;
	public UIButton m_button2;

	Action m_onButton1;
	Action m_onButton2;
	Action m_onCancel;

	public void SetData(string titleStr, string infoStr, string buttonStr1, string buttonStr2, Action onButton1, Action onButton2, Action onCancel)
	{
		m_titleLabel.text = titleStr;
		m_infoLabel.text = infoStr;
		m_button1Label.text = buttonStr1;
		m_button2Label.text = buttonStr2;
		m_onButton1 = onButton1;
		m_onButton2 = onButton2;
		m_onCancel = onCancel;
	}

	public void OnButtonClick(GameObject target)
	{
		// Any target other than the two buttons, such as the close button, picks the cancel
		// action.
		Action action = target == m_button1.gameObject ? m_onButton1 : target == m_button2.gameObject ? m_onButton2 : m_onCancel;
		if (action != null)
		{
			action();
		}
		// Closes after every click, including when the chosen action is null.
		fadeOutEffect(0f);
	}
}

using UnityEngine;

/// <summary>
/// A "?" explanation: a title and its text.
/// </summary>
public class QuestionDialog : DialogComponent
{
	public UILabel m_titleLabel;
	public UILabel m_descLabel;

	public void SetData(string title, string desc)
	{
		m_titleLabel.text = title;
		m_descLabel.text = desc;
	}

	public void OnButtonClick(GameObject target)
	{
		fadeOutEffect(0f);
	}
}

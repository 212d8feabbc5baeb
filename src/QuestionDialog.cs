/// <summary>
/// A "?" explanation: a title and its text.
/// </summary>
public class QuestionDialog : CloseOnClickDialog
{
	public UILabel m_titleLabel;
	public UILabel m_descLabel;

	public void SetData(string title, string desc)
	{
		m_titleLabel.text = title;
		m_descLabel.text = desc;
	}
}

/// <summary>
/// Describes an item option with its text from the option description table.
/// </summary>
public class OptionInfoDialog : CloseOnClickDialog
{
	public UILabel m_descLabel;

	public void OpenDaialog(OptionDescriptionTable.Info info)
	{
		m_descLabel.text = info.Desc;
	}
}

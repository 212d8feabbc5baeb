/// <summary>
/// Picks the grades of items to disassemble at once from one inventory tab.
/// </summary>
public class ItemGradeDisassembleDialog : CloseOnClickDialog
{
	public UILabel m_tabLabel;
	public UIToggle[] m_gradeToggles;

	ItemTab m_tab;

	public void SetData(ItemTab tab)
	{
		m_tab = tab;
		m_tabLabel.text = tab.ToString();
		foreach (UIToggle toggle in m_gradeToggles)
		{
			toggle.value = false;
		}
	}
}

/// <summary>
/// Picks the grades of items to act on at once from one inventory tab (ItemGradeSellDialog,
/// ItemGradeDisassembleDialog).
/// </summary>
public class ItemGradeSelectDialog : CloseOnClickDialog
{
	public UILabel m_tabLabel;
	public UIToggle[] m_gradeToggles;

	public void SetData(ItemTab tab)
	{
		m_tabLabel.text = tab.ToString();
		foreach (UIToggle toggle in m_gradeToggles)
		{
			toggle.value = false;
		}
	}
}

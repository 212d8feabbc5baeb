using Assets.Script.Engine;
using ServerLibrary.Packets;

/// <summary>
/// Picks the grades of items to act on at once from one inventory tab (ItemGradeSellDialog,
/// ItemGradeDisassembleDialog): its confirm acts on each unworn, unlocked item of the tab whose
/// grade is picked.
/// </summary>
public class ItemGradeSelectDialog : CloseOnClickDialog
{
	public UILabel m_tabLabel;
	/// <summary>A toggle a grade, from D on (GradeType's order).</summary>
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

	public void OnConfirmButtonClick()
	{
		foreach (InventoryItem item in Engine.Instance.InventoryManager.ExtractItems(ItemCategory.Equip))
		{
			int grade = (int)item.Info.Grade - (int)GradeType.D;
			if (!item.IsEquip && !item.ItemLock && InTab(item.Info.Type) && grade >= 0 && grade < m_gradeToggles.Length && m_gradeToggles[grade].value)
			{
				Act(item);
			}
		}
		fadeOutEffect(0f);
	}

	bool InTab(ItemType type)
	{
		for (int i = 1; UIDefines.GetDropDownMenuItemtype((int)m_tab, i) != ItemType.All; i++)
		{
			if (UIDefines.GetDropDownMenuItemtype((int)m_tab, i) == type)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>Sells or breaks down the item; a refusal shows the server's message.</summary>
	protected virtual void Act(InventoryItem item)
	{
	}
}

using System;
using UnityEngine;

/// <summary>
/// The filter menu of the item lists: a SimpleDropDownMenu that also reports the chosen index to
/// OnDropDownChange and can draw its list above the panel it sits on.
/// </summary>
public class DropDownMenu : SimpleDropDownMenu
{
	public Action<int> OnDropDownChange;
	/// <summary>Set: the list stays closed after SetData until the button is tapped.</summary>
	public bool UnusedList;
	/// <summary>Set: SetData puts m_listPanel one depth above the panel the menu is on.</summary>
	public bool UsePanelDepth;
	public UIPanel m_listPanel;

	public void ClearScrollView()
	{
		ClearItems();
	}

	/// <summary>The entries of the menu; selectFirst chooses the first and reports it.</summary>
	public void SetData(string[] entries, bool selectFirst)
	{
		SetData(entries);
		if (UsePanelDepth && m_listPanel != null && transform.parent != null)
		{
			UIPanel panel = NGUITools.FindInParents<UIPanel>(transform.parent.gameObject);
			if (panel != null)
				m_listPanel.depth = panel.depth + 1;
		}
		if (selectFirst)
			SelectItem(0, true);
		SetEnable(!UnusedList);
	}

	protected override void Notify(int index)
	{
		base.Notify(index);
		if (OnDropDownChange != null)
			OnDropDownChange(index);
	}
}
